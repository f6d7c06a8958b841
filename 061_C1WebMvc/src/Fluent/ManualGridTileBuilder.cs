using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ManualGridTile"/> type.
	/// </summary>
	public class ManualGridTileBuilder : GridTileBuilder<ManualGridTile, ManualGridTileBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ManualGridTileBuilder(ManualGridTile obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="ManualGridTile.Column"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ManualGridTileBuilder Column(int value)
		{
			// Column and row are stored without bounds checks, and a negative index is accepted
			// here.
			Object.Column = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ManualGridTile.Row"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ManualGridTileBuilder Row(int value)
		{
			Object.Row = value;
			return this;
		}
	}
}
