using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="SplitTile"/> type.
	/// </summary>
	public class SplitTileBuilder : TileBuilder<SplitTile, SplitTileBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public SplitTileBuilder(SplitTile obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="SplitTile.MinSize"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public SplitTileBuilder MinSize(int value)
		{
			// MinSize is not checked against Size.
			Object.MinSize = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="SplitTile.Size"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public SplitTileBuilder Size(string value)
		{
			// Size is a string, so its format is not validated here.
			Object.Size = value;
			return this;
		}

		/// <summary>
		/// Sets the <see cref="SplitTile.MaxResizeWidth"></see> property.
		/// </summary>
		/// <param name="value"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override SplitTileBuilder MaxResizeWidth(int value)
		{
			// This override hides the member from editor completion but still sets the value.
			Object.MaxResizeWidth = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="SplitTile.MaxResizeHeight"></see> property.
		/// </summary>
		/// <param name="value"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override SplitTileBuilder MaxResizeHeight(int value)
		{
			// Like MaxResizeWidth, this is hidden from completion yet still stored.
			Object.MaxResizeHeight = value;
			return this;
		}
	}
}
