using System.Data;

namespace C1.Data
{
	/// <summary>
	/// Provides conversion methods between <see cref="DataRowVersionEnum"/>, <see cref="DataRowStateEnum"/>
	/// and the <see cref="DataRowVersion"/>, <see cref="DataRowState"/> types.
	/// </summary>
	internal class DataRowEnumConverter
	{
		/// <summary>
		/// Converts the value of a <see cref="DataRowVersion"/> to equivalent <see cref="DataRowVersionEnum"/>.
		/// </summary>
		/// <param name="version"><see cref="DataRowVersion"/> to convert.</param>
		/// <returns>The <see cref="DataRowVersionEnum.Current"/> if conversion is not possible.</returns>
		internal static DataRowVersionEnum DataRowVersionToEnum(DataRowVersion version)
		{
			// Any value not matched below falls through to Current, including values that are not
			// defined members of the enum.
			switch(version)
			{
				case DataRowVersion.Current:
					return DataRowVersionEnum.Current;

				case DataRowVersion.Default:
					return DataRowVersionEnum.Default;

				case DataRowVersion.Original:
					return DataRowVersionEnum.Original;

				case DataRowVersion.Proposed:
					return DataRowVersionEnum.Proposed;
			}
			return DataRowVersionEnum.Current;
		}

		/// <summary>
		/// Converts the value of a <see cref="DataRowVersionEnum"/> to equivalent <see cref="DataRowVersion"/>.
		/// </summary>
		/// <param name="version"><see cref="DataRowVersionEnum"/> to convert.</param>
		/// <returns>The <see cref="DataRowVersion.Current"/> if conversion is not possible.</returns>
		internal static DataRowVersion DataRowVersionFromEnum(DataRowVersionEnum version)
		{
			// Values with no match map to Current, the same fallback as the method above.
			switch(version)
			{
				case DataRowVersionEnum.Current:
					return DataRowVersion.Current;

				case DataRowVersionEnum.Default:
					return DataRowVersion.Default;

				case DataRowVersionEnum.Original:
					return DataRowVersion.Original;

				case DataRowVersionEnum.Proposed:
					return DataRowVersion.Proposed;
			}
			return DataRowVersion.Current;
		}

		/// <summary>
		/// Converts the value of a <see cref="DataRowState"/> type to the equivalent <see cref="DataRowStateEnum"/> value.
		/// </summary>
		/// <param name="state"><see cref="DataRowState"/> to convert.</param>
		/// <returns><see cref="DataRowStateEnum"/> value representing the converted state.</returns>
		internal static DataRowStateEnum DataRowStateToEnum(DataRowState state)
		{
			// Each DataRowState bit is tested and mapped on its own, so combined flags are kept.
			// The numbers put into res are DataRowStateEnum's own bit values. For example,
			// Added|Modified gives 4|16 = 20.
			int res = 0;
			if ((state & DataRowState.Unchanged) != 0)
				res |= 2;
			if ((state & DataRowState.Added) != 0)
				res |= 4;
			if ((state & DataRowState.Deleted) != 0)
				res |= 8;
			if ((state & DataRowState.Detached) != 0)
				res |= 1;
			if ((state & DataRowState.Modified) != 0)
				res |= 16;
			return (DataRowStateEnum)res;
		}

		/// <summary>
		/// Converts the value of a <see cref="DataRowStateEnum"/> type to the equivalent <see cref="DataRowState"/> value.
		/// </summary>
		/// <param name="state"><see cref="DataRowStateEnum"/> to convert.</param>
		/// <returns><see cref="DataRowState"/> value representing the converted state.</returns>
		internal static DataRowState DataRowStateFromEnum(DataRowStateEnum state)
		{
			// This is the reverse of DataRowStateToEnum, and each bit is mapped separately. For
			// example, Deleted gives 8, and Added together with Detached gives 4|1 = 5.
			int res = 0;
			if ((state & DataRowStateEnum.Unchanged) != 0)
				res |= 2;
			if ((state & DataRowStateEnum.Added) != 0)
				res |= 4;
			if ((state & DataRowStateEnum.Deleted) != 0)
				res |= 8;
			if ((state & DataRowStateEnum.Detached) != 0)
				res |= 1;
			if ((state & DataRowStateEnum.Modified) != 0)
				res |= 16;
			return (DataRowState)res;
		}
	}

}
