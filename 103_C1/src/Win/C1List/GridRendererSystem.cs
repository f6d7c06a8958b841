/*
 * Disables all custom cell painting: OnDrawCell is overridden to do nothing, so no base drawing
 * runs for any cell type.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	#region GridRendererSystem
	internal class GridRendererSystem : GridRenderer
	{
		private bool _vista;
		public GridRendererSystem()
		{
			_vista = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
		}

		public override void OnDrawCell(ListBase.Frame grid, OwnerDrawCellEventArgs e, GridRenderer.CellType cellType)
		{
			// draw nothing
		}
	}
	#endregion
}
