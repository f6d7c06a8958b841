namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Contains data that provides the OnAddNew event.
	/// </summary>
	public class ComboEventArgs : ColEventArgs
	{
		private int		_selectedIndex;

		/// <summary>
		/// The selected index is stored as passed; nothing here checks that it is in range.
		/// </summary>
		internal ComboEventArgs (int colindex, int selectedIndex, C1DisplayColumn dc) : base (colindex, dc)
		{
			_selectedIndex = selectedIndex;
		}


		/// <summary>
		/// Gets the current combo box selected index.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
		}
	}
}
