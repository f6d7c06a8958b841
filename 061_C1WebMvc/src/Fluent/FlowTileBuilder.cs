using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="FlowTile"/> type.
	/// </summary>
	public class FlowTileBuilder : TileBuilder<FlowTile, FlowTileBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public FlowTileBuilder(FlowTile obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="FlowTile.AllowResize"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FlowTileBuilder AllowResize(bool value)
		{
			// Width and height below are nullable, so null clears a size set before.
			Object.AllowResize = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="FlowTile.Width"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FlowTileBuilder Width(int? value)
		{
			// Passing null clears an earlier width instead of leaving it unchanged.
			Object.Width = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="FlowTile.Height"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FlowTileBuilder Height(int? value)
		{
			// Negative values are not rejected here.
			Object.Height = value;
			return this;
		}
	}
}
