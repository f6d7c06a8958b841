/*
 * Base grid shared by the task grid and the chart grid of the Gantt view. Initialize ties the grid
 * to its owning view and must be called before OnKeyDown or OnBeforeSelChange use that view.
 * Selection changes are replaced by a programmatic Select that keeps the horizontal scroll offset.
 * Control-key shortcuts are forwarded to the view's zoom, undo and redo. PrintCell renders one
 * cell for printing by raising the owner-draw event against a screen-referenced EMF metafile and
 * returns that metafile only when a handler draws the cell.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Base grid for the task grid and the chart of the Gantt view.
	/// </summary>
	internal abstract class GanttGridBase : C1.Win.BrateTra.BrateTra
	{
		private RenvaLin view;
		/// <summary>
		/// Re-entrancy guard: Select in OnBeforeSelChange raises the event again, and the nested
		/// call must reach the base handler.
		/// </summary>
		private bool changingSelection;

		protected GanttGridBase()
		{
		}

		/// <summary>
		/// Stores the owning view that OwnerView and OnKeyDown use and reserves one fixed header
		/// row.
		/// </summary>
		internal virtual void Initialize(RenvaLin view)
		{
			this.view = view;
			Rows.Fixed = 1;
		}

		public RenvaLin OwnerView()
		{
			return view;
		}

		protected override void OnBeforeSelChange(RangeEventArgs e)
		{
			// Outside sorting, the requested change is cancelled and applied again through Select
			// inside BeginUpdate/EndUpdate, so the horizontal offset is restored before the grid
			// repaints.
			if (!changingSelection && !OwnerView().Sorting)
			{
				changingSelection = true;
				e.Cancel = true;
				BeginUpdate();
				Point scrollPosition = ScrollPosition;
				Select(e.NewRange.r1, e.NewRange.c1, e.NewRange.r2, e.NewRange.c2, false);
				// Only the saved X is put back; the Y that Select produced is kept, so vertical
				// scrolling toward the new selection still happens.
				ScrollPosition = new Point(scrollPosition.X, ScrollPosition.Y);
				EndUpdate();
				changingSelection = false;
				return;
			}
			base.OnBeforeSelChange(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// An exact match, so Control combined with Shift or Alt is not handled here.
			if (e.Modifiers == Keys.Control)
			{
				Keys key = e.KeyCode;
				if (key == Keys.Divide || key == Keys.OemQuestion)
				{
					view.ZoomIn();
					return;
				}
				if (key == Keys.Multiply)
				{
					view.ZoomOut();
					return;
				}
				if (key == Keys.Z)
				{
					view.ClickButton(CommandButton.Undo);
					return;
				}
				if (key == Keys.Y)
				{
					view.ClickButton(CommandButton.Redo);
					return;
				}
			}
			else if (e.Modifiers == (Keys.Shift | Keys.Control) && e.KeyCode == Keys.D8)
			{
				view.ZoomOut();
			}
		}

		internal void DrawGanttCell(Graphics graphics, int row, int col, Style style, Rectangle rect, string text, Image image, DrawCellFlags flags)
		{
			DrawCellBase(graphics, row, col, style, rect, text, image, flags);
		}

		/// <summary>
		/// Returns the metafile registered with PrintMetafileHelper when an owner-draw handler sets
		/// Handled; otherwise returns null and passes the handler's changes to style, text and
		/// image back through the ref parameters.
		/// </summary>
		internal object PrintCell(int row, int col, Printing.PrintLayout layout, ref SellaRex style, ref string text, ref Image image, Graphics graphics, out Image metafileImage)
		{
			bool handled = false;
			Rectangle cellRect = Rectangle.Empty;
			// GanttGrid cells use the column's displayed width; other grids take the width of the
			// layout's last column.
			cellRect.Width = this is GanttGrid ? Cols[col].WidthDisplay : layout.GetColumnWidth(layout.GetColumnCount() - 1);
			cellRect.Height = Rows[row].HeightDisplay;
			cellRect.Y = Rows[row].Top;
			Rectangle frame = cellRect;
			// With no target Graphics, the chart's frame is moved to the top so the metafile's
			// bounds start at zero.
			if (this is GanttChartGrid && graphics == null)
			{
				frame.Y = 0;
			}
			Metafile metafile;
			using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
			{
				IntPtr hdc = screen.GetHdc();
				// The screen device context supplies the reference resolution; the frame is given
				// in pixels and the metafile uses EMF records only.
				metafile = new Metafile(hdc, frame, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
				using (Graphics metafileGraphics = Graphics.FromImage(metafile))
				{
					metafileGraphics.SetClip(frame);
					CellBorder border = style.Border;
					BorderStyleEnum borderStyle = border.Style;
					Printing.PrintCell args = new Printing.PrintCell(this, metafileGraphics, row, col, style, cellRect, text, image, layout.GetStartDate(), layout.GetEndDate());
					args.SetGraphics(graphics);
					try
					{
						RaiseOwnerDrawCell(args);
					}
					finally
					{
						// The border style is restored even if a handler throws, because handlers
						// may change the shared style's border.
						border.Style = borderStyle;
					}
					handled = args.Handled;
					if (!handled)
					{
						style = args.Style;
						text = args.Text;
						image = args.Image;
					}
				}
				screen.ReleaseHdc(hdc);
			}
			if (handled)
			{
				// A handled cell's metafile goes back through the out parameter only when drawing
				// targeted real Graphics, but it is registered with the helper in both cases.
				metafileImage = graphics != null ? metafile : null;
				return Printing.PrintMetafileHelper.GetInstance().AddMetafile(metafile);
			}
			metafileImage = null;
			// An unhandled cell's metafile is disposed here because nothing else refers to it.
			metafile.Dispose();
			return null;
		}

		internal virtual void RaiseOwnerDrawCell(Printing.PrintCell args)
		{
			OnOwnerDrawCell(args);
		}
	}
}
