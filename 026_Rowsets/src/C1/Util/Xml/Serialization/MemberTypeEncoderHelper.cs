using System;

namespace C1.Util.Xml.Serialization
{
	/// <summary>
	/// Helper class used to redirect member values to encode as a differnt type.
	/// </summary>
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		/// <summary>
		/// Rows are { Type, string }; the first match wins in both directions.
		/// </summary>
		private object[,] _namedTypes;

		/// <summary>
		/// Create a MemberTypeEncoderHelper.
		/// </summary>
		/// <param name="namedTypes">A { Type, string } array mapping types and names.</param>
		public MemberTypeEncoderHelper(object[,] namedTypes)
		{
			_namedTypes = namedTypes;
		}

		#region IMemberTypeEncoder Members

		/// <summary>
		/// Returns the name corresponding to type.
		/// </summary>
		/// <param name="o">An object of type to encode.</param>
		/// <returns>Provides name if found, null if not.</returns>
		public string TypeToString(object o)
		{
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
			{
				// Matches the exact runtime type only, so a derived type finds no name; o must not
				// be null.
				if (((Type)_namedTypes[i, 0]) == o.GetType())
				{
					return (string)_namedTypes[i, 1];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the type matching name.
		/// </summary>
		/// <param name="str">str name to provide the type for.</param>
		/// <returns>Provides type if found, null if not.</returns>
		public Type StringToType(string str)
		{
			for (int i = _namedTypes.GetLowerBound(0); i <= _namedTypes.GetUpperBound(0); i++)
			{
				// Ordinal string equality, so names are case-sensitive.
				if ((String)_namedTypes[i, 1] == str)
				{
					return (Type)_namedTypes[i, 0];
				}
			}

			return null;
		}
		#endregion
	}
}
