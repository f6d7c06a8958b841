/*
 * Wraps another cell factory and, while the detail provider has ShowExpandButton on, gives the row
 * headers of plain data rows a DetailProviderRowHeaderCell. Detail rows and group rows keep their
 * normal header. Binding sets the cell's row index, icon templates and expanded state from the
 * provider, and subscribes to its toggle event. Unbinding resets the index to -1 and unsubscribes.
 * A toggle hides the selection menu and then shows or hides that row's detail through the
 * provider. Every other cell falls through to the base factory.
 */
using System;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Grid
{
    internal class FlexGridDetailCellFactory: GridCellFactory
	{
		FlexGridDetailProvider _provider;
		public FlexGridDetailCellFactory(FlexGridDetailProvider provider, GridCellFactory innerFactory)
			:base(innerFactory)
		{
			_provider = provider;
		}

		public override object GetCellContentType(GridCellType cellType, GridCellRange range)
		{
			if (cellType == GridCellType.RowHeader && _provider.ShowExpandButton)
			{
				var row = Grid.Rows[range.Row];
				if (row is GridDetailRow == false && row is GridGroupRow == false)
					return typeof(DetailProviderRowHeaderCell);
			}
			return base.GetCellContentType(cellType, range);
		}

		public override View CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
		{
			if (cellContentType == typeof(DetailProviderRowHeaderCell))
			{
				return new DetailProviderRowHeaderCell(Grid.Context);
			}

			return base.CreateCellContent(cellType, range, cellContentType);
		}

		public override void BindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
		{
			if (cellContent is DetailProviderRowHeaderCell providerCell)
			{
				providerCell.RowIndex = range.Row;
				providerCell.ExpandedIconTemplate = _provider.DetailExpandedIconTemplate;
				providerCell.CollapsedIconTemplate = _provider.DetailCollapsedIconTemplate;

				providerCell.IsExpanded = _provider.IsDetailVisible(range.Row);
				// Unbind removes this handler, so each bind must be paired with an unbind or the
				// toggle would call the handler more than once.
				providerCell.ExpandedChanged += OnDetailProviderButtonClicked;
			}

			base.BindCellContent(cellType, range, cellContent);
		}

		public override void UnbindCellContent(GridCellType cellType, GridCellRange range, View cellContent)
		{
			if (cellContent is DetailProviderRowHeaderCell providerCell)
			{
				// The value -1 marks a recycled cell as not tied to any row.
				providerCell.RowIndex = -1;
				providerCell.ExpandedChanged -= OnDetailProviderButtonClicked;
			}

			base.UnbindCellContent(cellType, range, cellContent);
		}

		private void OnDetailProviderButtonClicked(object sender, EventArgs e)
		{
			// hide selection menu
			Grid.ShowGridSelectionMenu(false);

			var i = (sender as DetailProviderRowHeaderCell).RowIndex;
			if (_provider.IsDetailVisible(i))
			{
				_provider.HideDetail(i);
			}
			else
			{
				_provider.ShowDetail(i);
			}
		}
	}
}
