namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Specifies the type of the value to be stored in the FastStoreStreamWriter or FastStoreStreamReader buffer
	/// </summary>
	internal enum ValueType
	{
		/// <summary>short</summary>
		vShort = 0,
		/// <summary>Int32</summary>
		vInt = 1,
		/// <summary>Int64</summary>
		vLong = 2,
		/// <summary>bool</summary>
		vBool = 3,
		/// <summary>float</summary>
		vSingle = 4,
		/// <summary>double</summary>
		vDouble = 5,
		/// <summary>byte</summary>
		vByte = 6,
		/// <summary>char</summary>
		vChar = 7,
		/// <summary>byte array</summary>
		vBytes = 8,
		/// <summary>char array</summary>
		vChars = 9
	}
}
