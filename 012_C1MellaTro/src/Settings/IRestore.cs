namespace C1.MellaTro.Settings
{
	#region IRestore

	/// <summary>
	/// Allows restore specified object and implemented by Settings class.
	/// </summary>
	interface IRestore
	{
		/// <summary>
		/// Implement this method to restore specified object.
		/// </summary>
		/// <param name="value">Value which used for initialize some settings.</param>
		void Restore(object value);
	}

	#endregion IRestore
}
