namespace C1.Win.DorviRo.DataEditor {
	using System;
	using C1.Util.Localization;

	/// <summary>
	///    <para> Represents a data editor column.</para>
	/// </summary>
	///    <remarks>
	///    <para> Holds the column's name, element type, data array, hole value and
	///       a filter delegate.</para>
	///    </remarks>
	internal class ChartColumnData {
		private string name="";
		private Type type;
		private object holder;
		private object hole;
		private ValueFilter _isHole;


		/// <summary>
		///    <para> Initialize the column with its name, data array, hole value and filter.</para>
		/// </summary>
		///    <remarks>
		///    <para> The element type of the column is taken from the data array. An
		///       exception is thrown when the data is not an array.</para>
		///    </remarks>
		/// <param name="name">
		///    <para>The name of the column as it will appear in the editor.</para>
		/// </param>
		/// <param name="dataArray">
		///    <para>An array containing the data to be
		///       edited.</para>
		/// </param>
		/// <param name="hole">
		///    <para>The hole value for this column.</para>
		/// </param>
		/// <param name="editFunc">
		///    <para>The filter delegate for this column.</para>
		/// </param>
		internal ChartColumnData(string name, object dataArray, object hole, ValueFilter editFunc) {
			// The element type comes from the array, so dataArray must be a non-null array; a
			// non-array throws.
			this.name=name;
			this.holder=dataArray;
			this.type=holder.GetType();
			if (type.IsArray) {
				type=type.GetElementType();
			} else {
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("DataEditor:  dataArray is not an array"));
			}
			this._isHole=editFunc;
			this.hole=hole;
		}

		internal delegate bool ValueFilter(object caller);


		/// <summary>
		///    <para> Initialize the column with its name, data type, hole value and filter.</para>
		/// </summary>
		///    <remarks>
		///    <para> When the type is an array type, its element type is used. The column
		///       starts with an empty data array.</para>
		///    </remarks>
		/// <param name="name">
		///    <para>The name of the column as it will appear in the editor.</para>
		/// </param>
		/// <param name="type">
		///    <para>The data type for this column.</para>
		/// </param>
		/// <param name="hole">
		///    <para>The hole value for this column.</para>
		/// </param>
		/// <param name="editFunc">
		///    <para>The filter delegate for this column.</para>
		/// </param>
		internal ChartColumnData (string name, Type type, object hole, ValueFilter editFunc) {
			this.name=name;
			this.type=type;
			// Passing an array type is accepted and reduced to its element type, so float and
			// float[] give the same column.
			if (this.type.IsArray) {
				this.type=this.type.GetElementType();
			}
			// Starts empty so GetData never returns null before SetData.
			this.holder = Array.CreateInstance(this.type,0);
			this._isHole=editFunc;
			this.hole=hole;
		}
		
		
		/// <summary>
		///    <para>Returns the name of the data column.</para>
		/// </summary>
		internal string GetColumnName() { 
			return name;
		}

		/// <summary>
		///    <para>Returns the element type of the data column.</para>
		/// </summary>
		internal Type GetElementType() { 
			return type;
		}

		/// <summary>
		///    <para>Returns the hole value of the data column.</para>
		/// </summary>
		internal object GetHole() {
			return hole;
		}

		/// <summary>
		///    <para>Sets the hole value of the data column.</para>
		/// </summary>
		internal void SetHole(object value) {
			hole=value;
		}

		/// <summary>
		///    <para>Calls the column's filter delegate for a value.</para>
		/// </summary>
		internal bool Accepts(object value) {
			// Throws if the column was created with a null filter.
			return _isHole(value);
		}

		/// <summary>
		///    <para>Read a column's data.</para>
		/// </summary>
		/// <returns>
		///    <para> This method returns the column data array.</para>
		/// </returns>
		internal Array GetData() {
			// Returns the stored array itself, not a copy; changes to it change the column.
			return (Array)holder;
		}

		/// <summary>
		///    <para>Write to a column's data.</para>
		/// </summary>
		/// <param name="colData">
		///    <para>The Array object to store in this column.</para>
		/// </param>
		internal void SetData(Array colData) {
			holder = colData;
		}
	};
}
