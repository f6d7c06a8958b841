using C1.Web.Mvc;
using C1.Web.Mvc.Grid;
using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="GridTile"/> type.
	/// </summary>
	public abstract class GridTileBuilder<TControl, TBuilder> : TileBuilder<TControl, TBuilder> 
		where TControl : GridTile
		where TBuilder : GridTileBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		protected GridTileBuilder(TControl obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="GridTile.AllowResize"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder AllowResize(bool value)
		{
			// Each setter returns the derived builder through an "as" cast so derived methods stay
			// chainable.
			Object.AllowResize = value;
			return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="GridTile.ColumnSpan"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder ColumnSpan(int value)
		{
			// The span is not checked, so zero or negative values pass through.
			Object.ColumnSpan = value;
			return this as TBuilder;
		}
		/// <summary>
		/// Sets the <see cref="GridTile.RowSpan"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder RowSpan(int value)
		{
			Object.RowSpan = value;
			return this as TBuilder;
		}
	}
}
