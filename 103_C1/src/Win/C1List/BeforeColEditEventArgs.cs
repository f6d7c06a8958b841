using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// Provides data for the BeforeColEdit and AfterColEdit event.
	/// </summary>
	public class BeforeColEditEventArgs : EventArgs
	{
        /// <summary>
        /// Set only by the internal constructor; handlers can read the column and key but only
        /// change Cancel.
        /// </summary>
        private int _colIndex;
        private Char _keyChar;
        private bool _cancel;

		/// <summary>
		/// The same argument type serves both BeforeColEdit and AfterColEdit, so Cancel only has an
		/// effect where the raiser reads it back.
		/// </summary>
		internal  BeforeColEditEventArgs(int col, Char key) 
		{
			_colIndex = col;
			_keyChar = key;
		}

		/// <summary>
		/// Gets or sets a value indicating if the C1List editing operation should be cancelled.
		/// </summary>
		/// <remarks>
		/// The Cancel property is used to indicate whether an action should be cancelled.
		/// C1List normally checks this property after the appropriate event handler returns 
		/// to determine if an action should be cancelled.
		/// Consequently, an application can cancel an action by setting the Cancel property to 
		/// true in an event handler.
		/// </remarks>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}

		/// <summary>
		/// Gets the KeyChar. KeyChar is the character pressed that is raising the BeforeColEdit event.
		/// </summary>
		public Char KeyChar
		{
			get { return _keyChar; }
		}

		/// <summary>
		/// Gets the column index that is raising the BeforeColEdit event.
		/// </summary>
        public int ColIndex
        {
            get { return _colIndex; }
        }
	}
}
