using System.Collections.Generic;

namespace C1.MellaTro.Settings
{
	#region ISettingsPersister

	/// <summary>
	/// Allows restore and persist state of an object in dictionary.
	/// </summary>
	interface ISettingsPersister
	{
		/// <summary>
		/// Implement this method to restore settings from specified dictionary.
		/// </summary>
		/// <param name="source">Source of settings.</param>
		void Restore(Dictionary<string, object> source);

		/// <summary>
		/// Implement this method to persis settings from specified dictionary.
		/// </summary>
		/// <param name="destination">Destination for persisting settings.</param>
		void Persist(Dictionary<string, object> destination);
	}

	#endregion ISettingsPersister
}
