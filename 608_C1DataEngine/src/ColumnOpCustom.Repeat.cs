using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Intermediate class that other custom classes derive from.
	/// </summary>
	public partial class ColumnOpCustomBase : ColumnOp
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="opClass">operation class - use a longer and more specific name than you think  you need</param>
		/// <param name="opName">operation name - should be a member of the enum class that is defined by your class</param>
		/// <param name="paramColumns">the columns to operate with, in the expected order, which is up to each specific operation</param>
		/// <param name="resType">the type of the result of the operation</param>
		/// <param name="opts">the options of the operation, which is up to each specific operation</param>
		protected ColumnOpCustomBase(Type opClass, string opName, Column[] paramColumns, Type resType, object[] opts)
			: base(paramColumns, opts, resType)
		{
			// The result type has already been given to the base constructor; this keeps it
			// together with the class and name.
			_resType = resType;
			_opClass = opClass;
			_opName = opName;
		}

		internal override string OpName
		{
			get
			{
				// For example, class MyOps with name Scale gives "MyOps-Scale", which keeps equal
				// operation names in different classes apart.
				return _opClass.Name + "-" + _opName;
			}
		}
	}

	/// <summary>
	/// This is the ColumnOpCustom data class that holds properties of each instance of an the particular operation needing special implementation.
	/// </summary>
	public partial class ColumnOpCustom : ColumnOpCustomBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="opClass">operation class - use a longer and more specific name than you think  you need</param>
		/// <param name="opName">operation name - should be a member of the enum class that is defined by your class</param>
		/// <param name="paramColumns">the columns to operate with, in the expected order, which is up to each specific operation</param>
		/// <param name="resType">the type of the result of the operation</param>
		/// <param name="callback">the function to execute to actually perform the operation</param>
		/// <param name="opts">the options of the operation, which is up to each specific operation</param>
		public ColumnOpCustom(Type opClass, string opName, Column[] paramColumns, Type resType, OpCallback callback, object[] opts = null)
			: base(opClass, opName, paramColumns, resType, opts)
		{
			// The callback is only stored here and is called later to compute values row by row.
			_callback = callback;
		}

		internal OpCallback Callback
		{
			get
			{
				return _callback;
			}
		}
	}

	/// <summary>
	/// This is the ColumnOpCustomGroup data class that holds properties of each instance of an the particular operation needing special implementation.
	/// </summary>
	public partial class ColumnOpCustomGroup : ColumnOpCustomBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="opClass">operation class - use a longer and more specific name than you think  you need</param>
		/// <param name="opName">operation name - should be a member of the enum class that is defined by your class</param>
		/// <param name="paramColumns">the columns to operate with, in the expected order, which is up to each specific operation</param>
		/// <param name="resType">the type of the result of the operation</param>
		/// <param name="callback">the function to execute to actually perform the operation</param>
		/// <param name="opts">the options of the operation, which is up to each specific operation</param>
		public ColumnOpCustomGroup(Type opClass, string opName, Column[] paramColumns, Type resType, GroupOpCallback callback, object[] opts = null)
			: base(opClass, opName, paramColumns, resType, opts)
		{
			// Stores the group callback, which is typed separately from the row callback of
			// ColumnOpCustom.
			_callback = callback;
		}

		internal GroupOpCallback Callback
		{
			get
			{
				return _callback;
			}
		}
	}
}
