using Microsoft.Win32;

namespace C1.MellaTro.Settings
{
	#region IRegistryPersister
	
	/// <summary>
	/// Allows restore and persist state of an object in registry key.
	/// </summary>
	interface IRegistryPersister
	{
		/// <summary>
		/// Implement this method to restore settings from specified registry key.
		/// </summary>
		/// <param name="source">Source of settings.</param>
		void Restore(RegistryKey source);
		/// <summary>
		/// Implement this method to persis settings from specified registry key.
		/// </summary>
		/// <param name="destination">Destination for persisting this object settings.</param>
		void Persist(RegistryKey destination);
	}
	
	#endregion IRegistryPersister
}
