/*
 * Zooms a DataGridView's fonts, column widths and row heights; ZoomSellaRexFont, ZoomColumnWidth
 * and ZoomRowHeight each switch one part off. ZoomFont scales every cell style that holds its own
 * Font (grid-level styles, distinct rows, columns and cells), then lets the base scale the grid's
 * Font. ZoomBounds scales the row header width, fixed-width columns and the column header height,
 * and every row height when rows are not auto-sized, then calls the base to resize the grid. Row
 * heights go either through the public Height property, or, when the static constructor found the
 * needed non-public members, straight into each row's thickness field through SharedRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents a zoom algorithm for DataGridView.
    /// </summary>
    public class DataGridViewZoomPolicy : ZoomPolicy
    {
        bool _aflRowHeight = true;
        bool _aflColumnWidth = true;
        bool _aflCellFont = true;

        /// <summary>
        /// Reflection handles looked up once in the static constructor. fFailed is true when either
        /// lookup returned null or threw; ZoomBounds then sets Height row by row instead.
        /// </summary>
        static MethodInfo mComputerCache;
        static FieldInfo fThickness;
        static bool fFailed;

        static DataGridViewZoomPolicy()
        {
            try
            {
                mComputerCache = typeof(DataGridViewRowCollection).GetMethod("InvalidateCachedRowsHeights", BindingFlags.Instance | BindingFlags.NonPublic);
                fThickness = typeof(DataGridViewBand).GetField("thickness", BindingFlags.Instance | BindingFlags.NonPublic);
                fFailed = mComputerCache == null || fThickness == null;
            }
            catch
            {
                fFailed = true;
            }
        }

        /// <summary>
        /// Gets or sets the value whether resize the row height.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomRowHeight
        {
            get { return _aflRowHeight; }
            set { _aflRowHeight = value; }
        }

        /// <summary>
        /// Gets or sets the value whether resize the column width.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomColumnWidth
        {
            get { return _aflColumnWidth; }
            set { _aflColumnWidth = value; }
        }

        /// <summary>
        /// Gets or sets the value whether resize the cell font.
        /// </summary>
        [DefaultValue(true)]
        public bool ZoomSellaRexFont
        {
            get { return _aflCellFont; }
            set { _aflCellFont = value; }
        }

        public override Type TargetType
        {
            get { return typeof (DataGridView); }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            DataGridView dgv = control as DataGridView;
            if (dgv == null)
                return;

            if (ZoomSellaRexFont)
            {
                //Based from DataGridViewAutoSizeCallback
                int columnCount = dgv.Columns.Count;
                int rowCount = dgv.Rows.Count;

                // Descriptor whose ShouldSerializeValue is used below to tell whether a style sets
                // its own Font rather than inheriting one.
                PropertyDescriptor dd = TypeDescriptor.GetProperties(typeof(DataGridViewCellStyle))["Font"];

                if (dgv.AlternatingRowsDefaultCellStyle != null)
                {
                    dgv.AlternatingRowsDefaultCellStyle.Font = infos.Zoom(dgv.AlternatingRowsDefaultCellStyle.Font);
                }

                // The column header, default and row header styles are skipped when their Font
                // equals the grid's Font, which base.ZoomFont scales at the end of this method.
                // The alternating and RowsDefaultCellStyle styles are scaled without that check.
                if (dgv.ColumnHeadersDefaultCellStyle != null
                    && dgv.Font != dgv.ColumnHeadersDefaultCellStyle.Font)
                {
                    dgv.ColumnHeadersDefaultCellStyle.Font = infos.Zoom(dgv.ColumnHeadersDefaultCellStyle.Font);
                }

                if (dgv.DefaultCellStyle != null
                    && dgv.Font != dgv.DefaultCellStyle.Font)
                {
                    dgv.DefaultCellStyle.Font = infos.Zoom(dgv.DefaultCellStyle.Font);
                }

                if (dgv.RowHeadersDefaultCellStyle != null
                    && dgv.Font != dgv.RowHeadersDefaultCellStyle.Font)
                {
                    dgv.RowHeadersDefaultCellStyle.Font = infos.Zoom(dgv.RowHeadersDefaultCellStyle.Font);
                }

                if (dgv.RowsDefaultCellStyle != null)
                {
                    dgv.RowsDefaultCellStyle.Font = infos.Zoom(dgv.RowsDefaultCellStyle.Font);
                }

                // Collects each distinct row object. SharedRow can return the same instance for
                // many indexes, and zooming it once per index would compound the scale: three
                // indexes sharing one row would scale its font three times.
                Dictionary<DataGridViewRow, int> already = new Dictionary<DataGridViewRow, int>();

                // Zoom the default cell style font of each distinct row.
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    DataGridViewRow row = dgv.Rows.SharedRow(rowIndex);

                    if (already.ContainsKey(row) == false)
                    {
                        if (row.HasDefaultCellStyle
                            && dd.ShouldSerializeValue(row.DefaultCellStyle))
                        {
                            row.DefaultCellStyle.Font = infos.Zoom(row.DefaultCellStyle.Font);
                        }

                        already.Add(row, 0);
                    }
                }

                // Zoom the column and cell style fonts.
                for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    if (dgv.Columns[columnIndex].HasDefaultCellStyle
                        && dd.ShouldSerializeValue(dgv.Columns[columnIndex].DefaultCellStyle))
                    {
                        dgv.Columns[columnIndex].DefaultCellStyle.Font = infos.Zoom(
                            dgv.Columns[columnIndex].DefaultCellStyle.Font);
                    }

                    // Cells are visited only through the distinct rows, so a grid of 1000 rows
                    // sharing one row object checks one cell per column instead of 1000.
                    foreach (DataGridViewRow rw in already.Keys)
                    {
                        DataGridViewCell cell = rw.Cells[columnIndex];
                        if (cell.HasStyle
                            && dd.ShouldSerializeValue(cell.Style))
                        {
                            cell.Style.Font = infos.Zoom(cell.Style.Font);
                        }
                    }
                }
            }
            base.ZoomFont(control, infos);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            DataGridView dgv = control as DataGridView;
            if (dgv == null)
                return;

            if (ZoomColumnWidth)
            {
                // The row header width is scaled only in the two modes where it is a fixed value;
                // in the auto-size modes the grid computes it.
                if (dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.EnableResizing
                    || dgv.RowHeadersWidthSizeMode == DataGridViewRowHeadersWidthSizeMode.DisableResizing)
                {
                    dgv.RowHeadersWidth = infos.Zoom(dgv.RowHeadersWidth);
                }

                int columnCount = dgv.Columns.Count;
                for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataGridViewColumn column = dgv.Columns[columnIndex];
                    // Only columns whose inherited auto-size mode is None get a new Width; the
                    // other columns just have FillWeight reassigned its own value.
                    if (column.InheritedAutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                    {
                        column.Width = infos.Zoom(column.Width);
                    }
                    else
                    {
                        column.FillWeight = column.FillWeight;
                    }
                }
            }

            if (ZoomRowHeight)
            {
                if (dgv.ColumnHeadersHeightSizeMode != DataGridViewColumnHeadersHeightSizeMode.AutoSize)
                {
                    dgv.ColumnHeadersHeight = infos.Zoom(dgv.ColumnHeadersHeight);
                }

                // Rows are scaled only when AutoSizeRowsMode is None; otherwise their heights come
                // from the grid's auto-sizing.
                if (dgv.AutoSizeRowsMode == DataGridViewAutoSizeRowsMode.None)
                {
                    // Fallback path: indexing Rows[rowIndex] returns an unshared row, so each row
                    // becomes its own object before its Height is set.
                    if (fFailed)
                    {
                        int rowCount = dgv.Rows.Count;
                        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                        {
                            dgv.Rows[rowIndex].Height = infos.Zoom(dgv.Rows[rowIndex].Height);
                        }
                    }
                    else
                    {
                        try
                        {
                            Dictionary<DataGridViewRow, int> already = new Dictionary<DataGridViewRow, int>();
                            //Based from DataGridViewAutoSizeCallback
                            int rowCount = dgv.Rows.Count;

                            // Based from :
                            // LoadPreferredColumnWidthAndPreferredWidthLimit
                            // AutoSizeColumnsInternal
                            FieldInfo ffThickness = fThickness;
                            if (ffThickness != null)
                            {
                                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                                {
                                    DataGridViewRow row = dgv.Rows.SharedRow(rowIndex);
                                    // Rows with Index -1 are shared instances and are scaled once;
                                    // rows with a real index are unshared and always scaled. For
                                    // example, with indexes 0 to 2 pointing at one shared row,
                                    // index 0 writes its thickness and records it, and indexes 1
                                    // and 2 skip it.
                                    if (row.Index != -1 || already.ContainsKey(row) == false) // Shared rows only once.
                                    {
                                        // The zoomed height goes into the non-public thickness
                                        // field of the row from SharedRow, which keeps both the
                                        // Rows indexer and the Height setter out of this path.
                                        ffThickness.SetValue(row, infos.Zoom(row.Height));

                                        if (row.Index == -1)
                                            already.Add(row, 0);
                                    }
                                }
                            }

                            // After all the thickness writes, InvalidateCachedRowsHeights is
                            // invoked on the row collection and the grid is laid out and
                            // repainted, because no public row setter ran. Any exception in this
                            // block ends the pass without being reported.
                            MethodInfo fComputerCache = mComputerCache;
                            if (fComputerCache != null)
                                fComputerCache.Invoke(dgv.Rows, null);

                            dgv.PerformLayout();
                            dgv.Refresh();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }

            base.ZoomBounds(control, infos);
        }
    }
}
