using System;
using System.Security;
using System.Security.Permissions;

namespace C1.Win.LandeRoChecker.Interfaces
{
	#region Flags.

	internal enum StyleFlags 
	{
		FlagOne = 1,
		FlagTwo = 2,
		FlagFour = 4,
		FlagBit17 = 131072,
		FlagBit29 = 536870912,
		FlagBit30 = 1073741824,
		/// <summary>
		/// Written as a negative literal because 0x80000000 does not fit the int underlying type.
		/// </summary>
		FlagSignBit = -2147483648,
		/// <summary>
		/// Every bit but the sign bit is set, so this overlaps all the other flags.
		/// </summary>
		FlagMaxValue = 2147483647
	}

	#endregion

	#region ReadyState.

	/// <summary>
	/// The state of the control.
	/// </summary>
	internal enum ReadyState
	{
		/// <summary>
		/// The control has not included the PARAM name/value pair.
		/// </summary>
		Uninitialized = 0,

		/// <summary>
		/// The control has begun to load the data specified by the PARAM
		/// name/value pair.This control uses asynchronous loading.
		/// </summary>
		Loading = 1,

		/// <summary>
		/// The control has completed loading the data specified by the
		/// PARAM name/value pair.
		/// </summary>
		Loaded = 2,

		/// <summary>
		/// The control has enough data to allow user interactivity.
		/// </summary>
		Interactive = 3,

		/// <summary>
		/// The control has completed the initialization.
		/// </summary>
		Complete = 4
	}

	#endregion

	#region Ole Constants.

	/// <summary>
	/// Powers of two, so values combine; Embeddings with Links gives 3.
	/// </summary>
	internal enum OleConstants
	{
		Embeddings = 1,
		Links = 2,
		Others = 4,
		OnlyUser = 8,
		OnlyIfRunning = 16,
	}

	#endregion
}
