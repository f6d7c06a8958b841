using System;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Provides data for the <see cref="ElteRo.BeginDeleteFields"/> event.
	/// </summary>
	/// <remarks>Set the <see cref="C1.Win.ElteRo.DeleteFieldEventArgs.Cancel"/> property to <b>true</b> to prevent the current fields from deletion.</remarks>
	public class DeleteFieldEventArgs : EventArgs
	{
		/// <summary>
		/// Setting this property to <b>true</b> prevents the current fields from deletion.
		/// </summary>
		public bool Cancel;
		public DeleteFieldEventArgs()
		{
			// Deletion goes ahead unless a handler sets Cancel to true.
			Cancel = false;
		}
	}
} 
