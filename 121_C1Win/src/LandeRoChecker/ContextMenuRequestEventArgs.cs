using System;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Carries the text range under the pointer and the screen position where the spell menu opens.
	/// </summary>
	internal class ContextMenuRequestEventArgs : EventArgs
	{
		#region Fields

		SpellTarget _Target;

		int _X;

		int _Y;

		#endregion Fields

		#region Interfaces

		public ContextMenuRequestEventArgs(SpellTarget target, int xPos, int yPos)
			: base()
		{
			_Target = target;
			_X = xPos;
			_Y = yPos;
		}

		#region Public Methods (3) 

		/// <summary>
		/// Gets the text range under the mouse pointer.
		/// </summary>
		public SpellTarget GetTarget()
		{
			return _Target;
		}

		/// <summary>
		/// Gets the x-coordinate of mouse pointer position.
		/// </summary>
		public int GetX()
		{
			return _X;
		}

		/// <summary>
		/// Gets the y-coordinate of mouse pointer position.
		/// </summary>
		public int GetY()
		{
			return _Y;
		}
		#endregion Public Methods

		#endregion Interfaces
	}
}
