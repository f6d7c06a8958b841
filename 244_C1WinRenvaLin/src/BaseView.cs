/*
 * Provides the shared grid behaviour of the RenvaLin views, which are attached to their owning
 * view before use. Selection changes are re-applied through Select so that the horizontal scroll
 * position is kept. Control key shortcuts are turned into zoom, undo and redo calls on the view.
 * For printing, one cell at a time is recorded into an EMF metafile by raising an overridable
 * owner-print event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.RenvaLin.Printing;

namespace C1.Win.RenvaLin {
  internal abstract class BaseView : C1.Win.BrateTra.BrateTra {
    private RenvaLin _view;
    private bool _selecting;

    /// <summary>
    /// Links this grid to its owning view and keeps one fixed header row; selection and key
    /// handling read the view, so this must run first.
    /// </summary>
    internal virtual void AttachGanttView(RenvaLin view) {
      _view = view;
      Rows.Fixed = 1;
    }
    public RenvaLin View {
      get { return _view; }
    }
    /// <summary>
    /// Cancels the base selection change and applies the same range through Select instead;
    /// _selecting stops the nested event that Select raises from recursing, and while the view is
    /// sorting the base handling runs unchanged.
    /// </summary>
    protected override void OnBeforeSelChange(RangeEventArgs e) {
      if (!(_selecting || View.Sorting)) {
        _selecting = true;
        e.Cancel = true;
        BeginUpdate();
        Point scrollPosition = ScrollPosition;
        Select(e.NewRange.r1, e.NewRange.c1, e.NewRange.r2, e.NewRange.c2, false);
        // Restores the saved X but keeps the Y that Select produced, so only the horizontal jump
        // is undone.
        ScrollPosition = new Point(scrollPosition.X, ScrollPosition.Y);
        EndUpdate();
        _selecting = false;
      } else {
        base.OnBeforeSelChange(e);
      }
    }
    protected override void OnKeyDown(KeyEventArgs e) {
      base.OnKeyDown(e);
      // Modifiers must match exactly, so Ctrl+Alt+Z does nothing; Ctrl+Shift+D8 zooms out like
      // Ctrl+Multiply.
      if (e.Modifiers == Keys.Control) {
        switch (e.KeyCode) {
          case Keys.Divide:
          case Keys.OemQuestion:
            _view.ZoomIn();
            break;
          case Keys.Multiply:
            _view.ZoomOut();
            break;
          case Keys.Z:
            _view.ClickButton(CommandButton.Undo);
            break;
          case Keys.Y:
            _view.ClickButton(CommandButton.Redo);
            break;
        }
      } else if (e.Modifiers.Equals(Keys.Control | Keys.Shift) && e.KeyCode == Keys.D8) {
        _view.ZoomOut();
      }
    }
    /// <summary>
    /// Makes the base cell drawing callable from other classes in this assembly.
    /// </summary>
    internal void DrawCellBase(Graphics g, int row, int col, Style s, Rectangle rc, string str, Image img, DrawCellFlags flags) {
      base.DrawCellBase(g, row, col, s, rc, str, img, flags);
    }
    /// <summary>
    /// Hidden columns yield null. If a handler sets Handled, a render image built from the metafile
    /// is returned, and when bigMetaFile is given the metafile also goes out through allocResource
    /// for the caller to dispose. Otherwise the metafile is disposed and the handler's style, text
    /// and image come back through the ref parameters.
    /// </summary>
    internal object MakeOwnerPrintCellRO(int row, int col, RenvaLinPrintable printable, ref SellaRex sellaRex, ref string text, ref Image image, Graphics bigMetaFile, out Image allocResource) {
      if (!Cols[col].Visible) {
        allocResource = null;
        return null;
      }
      bool handled = false;
      Rectangle rectangle = Rectangle.Empty;
      // Grid views use the column's display width; other views use the print width of the last
      // printable column.
      rectangle.Width = this is GridView ? Cols[col].WidthDisplay : printable.GetColumnPrintWidth(printable.ColumnCount - 1);
      rectangle.Height = Rows[row].HeightDisplay;
      rectangle.Y = Rows[row].Top;
      Rectangle bounds = rectangle;
      // Chart cells that have no shared big metafile are recorded from Y 0, while the event still
      // gets the rectangle at the row's position.
      if (this is ChartView && bigMetaFile == null) {
        bounds.Y = 0;
      }

      Metafile metaFile;
      using (Graphics hdc = Graphics.FromHwnd(System.IntPtr.Zero)) {
        IntPtr zero = hdc.GetHdc();
        metaFile = new Metafile(zero, bounds, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
        using (Graphics g = Graphics.FromImage(metaFile)) {
          g.SetClip(bounds);
          var border = sellaRex.Border;
          BorderStyleEnum oldStyle = border.Style;
          OwnerPrintCellEventArgs args = new OwnerPrintCellEventArgs(this, g, row, col, sellaRex, rectangle, text, image, printable.StartDate, printable.EndDate);
          args.BigMetafileForChart = bigMetaFile;
          // The border style read before the event is written back even if the handler throws.
          try {
            OnOwnerPrintCell(args);
          } finally {
            border.Style = oldStyle;
          }

          handled = args.Handled;
          if (!handled) {
            sellaRex = args.Style;
            text = args.Text;
            image = args.Image;
          }
        }
        hdc.ReleaseHdc(zero);
      }
      if (handled) {
        allocResource = bigMetaFile != null ? metaFile : null;
        return C1PrintingHelper.Instance.RenderImage_Create(metaFile);
      }
      allocResource = null;
      metaFile.Dispose();
      return null;
    }
    /// <summary>
    /// By default this forwards to the base owner-draw handling; derived views override it.
    /// </summary>
    internal virtual void OnOwnerPrintCell(OwnerPrintCellEventArgs e) {
      base.OnOwnerDrawCell(e);
    }
  }
}
