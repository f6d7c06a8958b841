using System.Windows;

namespace C1.Silverlight.Tile
{
	/// <summary>
	/// The front and back both stay visible during a flip.
	/// </summary>
	public class C1FlipTile : C1Tile
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1FlipTile"/> class.
		/// </summary>
		public C1FlipTile()
		{
			DefaultStyleKey = typeof(C1FlipTile);
		}

		#endregion

		/// <summary>
		/// Flip tile does not clip its content.
		/// </summary>
		protected override void C1Tile_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}
	}
}
