#pragma warning disable 1591
// Moved out of MultiRowFluent.cs as it stood, so that the ASP.NET Core build (364) links it.
using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
	public class HeaderCellGroupBuilder : C1.Web.Mvc.Fluent.BaseBuilder<HeaderCellGroup, HeaderCellGroupBuilder>
	{
		/// <summary>
		/// Creates one or more Cell declarative definitions.
		/// </summary>
		public virtual HeaderCellGroupBuilder Cells(Action<ListItemFactory<Cell, CellBuilder>> builder)
		{
			// Added items land in the group's Cells and share its helper.
			builder(new ListItemFactory<Cell, CellBuilder>(
				Object.Cells,
				() => new Cell(Object.Helper),
				(c) => new CellBuilder(c)));
			return this;
		}

		public HeaderCellGroupBuilder(HeaderCellGroup obj) : base(obj)
		{
		}

		public HeaderCellGroupBuilder Header(string value)
		{
			Object.Header = value;
			return this;
		}

		public HeaderCellGroupBuilder Colspan(int value)
		{
			Object.Colspan = value;
			return this;
		}
	}
}
