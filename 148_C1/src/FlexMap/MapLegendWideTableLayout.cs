/*
 * Lays out legend rows from left to right as columns within the given width and height. Each row
 * is measured without constraints. If its width still fits, the row opens a new column; otherwise
 * it is stacked under the column whose height grows least, and trailing columns are folded back
 * into the others while the width is over budget. Layout stops at the first row that cannot be
 * placed, and IsFit is then false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    internal class MapLegendWideTableLayout : MapLegendTableLayout
    {
        public MapLegendWideTableLayout(MapLegend legend, IEnumerable <MapLegendRow> legendRows) : base(legend, legendRows){}

        protected override TableLayoutInfo DoLayout(IMapDevice device, Size constraints)
        {
            Size leftSpace = new Size(constraints.Width, constraints.Height);
            bool isFit = true;
            var columns = new List<ColumnInfo>();

            // Heights are stored by row index, and GetNextItemHeights reads them by counting rows
            // across columns, so they must be recorded in the same order as Rows.
            double[] itemHeights = new double[Rows.Count];
            int counterHeights = 0;
            
            foreach (MapLegendRow row in Rows)
            {
                Size[] cellSizes = row.Cells.Select(cell => cell.Measure(device, Unconstrained)).ToArray();
                double[] itemSizes = cellSizes.Select(size => size.Width).ToArray();
                // A row with no cells gets a default Size, so its height is 0 instead of Max
                // throwing on an empty sequence.
                double height = cellSizes.DefaultIfEmpty().Max(size => size.Height);
                itemHeights[counterHeights++] = height;
                var availableWidth = leftSpace.Width;

                double width;

                // apply equally spaced items
                if (this.Legend.EquallySpacedItems && columns.Count > 0)
                {
                    // In this mode all columns share the same sub-column widths, so the first
                    // column stands for all of them.
                    var first = columns.First();
                    for (int i = 0; i < itemSizes.Length; i++) {
                        itemSizes[i] = Math.Max(itemSizes[i], first.SubColumns[i]);
                    }
                    width = itemSizes.Sum();
                    // Every existing column will be widened to the new shared width, so the growth
                    // is charged once per column; e.g. a first column 30 wide, a new width of 35
                    // and two columns leave 10 less room.
                    availableWidth -= (width - first.Width) * (columns.Count);
                }
                else
                    width = itemSizes.Sum();
                    

                if (width <= availableWidth ) {
                    columns.Add(new ColumnInfo {
                        SubColumns = itemSizes,
                        Width = width,
                        Height = height,
                        NumberOfRows = 1,
                    });
                    if (this.Legend.EquallySpacedItems)
                    {
                        foreach (var column in columns) {
                            column.Width = width;
                            Array.Copy(itemSizes, column.SubColumns, itemSizes.Length);
                        }
                        // This width has already been reduced for widening the older columns.
                        leftSpace.Width = availableWidth;
                    }

                    leftSpace = UpdateLeftSpace(leftSpace, constraints, width, height);
                }
                else{
                    // The row does not fit as a new column, so it goes under an existing column
                    // instead.
                    leftSpace = DistributeItems(1, columns, itemHeights, constraints, leftSpace, out isFit);
              
                    // Dropping the last column frees its width, and its rows are handed back to
                    // the remaining columns. This stops as soon as one row cannot fit in height.
                    while (leftSpace.Width < 0 && columns.Count > 1) {
                        var removed = columns.Last().NumberOfRows;
                        columns.RemoveAt(columns.Count - 1);
                        leftSpace = DistributeItems(removed, columns, itemHeights, constraints, leftSpace, out isFit);
                        if (!isFit) break;
                    }
                }

                if (!isFit) break;
            }

            
            TableLayoutInfo layout = new TableLayoutInfo
                {
                    Columns = columns,
                    LeftSpace = new Size(Math.Abs(leftSpace.Width), Math.Abs(leftSpace.Height)),
                    IsFit = isFit,
                };

            return layout;
        }


        /// <summary>
        /// Places itemsNumber rows one at a time under existing columns. Each time it picks the
        /// column whose height plus its next row's height is smallest and still within
        /// constraints.Height, and leftSpace comes from UpdateColumns after each placement.
        /// </summary>
        private Size DistributeItems(int itemsNumber, List<ColumnInfo> columns, double[] itemHeights, Size constraints, Size leftSpace, out bool isFit)
        {
            // distribute items
            for (int i = 0; i < itemsNumber; i++) {
                double[] nextItemHeights = GetNextItemHeights(columns, itemHeights).ToArray();
 
                var candidates = columns
                                    .Select((col, colIndex) => new { Column = col, NewHeight = col.Height + nextItemHeights[colIndex], Index = colIndex })
                                    .Where(x => x.NewHeight <= constraints.Height)
                                    .DefaultIfEmpty(new { Column = (ColumnInfo)null, NewHeight = 0d, Index = -1 });
                // On equal heights the earlier column wins; the DefaultIfEmpty entry, whose column
                // is null, is what comes back when no column fits.
                var minColumn = GetMinObject(candidates, x => x.NewHeight);

                
                // last row item can't fit any more, inform layout engine to try smaller number of columns
                if (minColumn.Column == null) {
                    isFit = false;
                    return leftSpace;
                }

                minColumn.Column.NumberOfRows++;
                leftSpace = UpdateColumns(columns, constraints);
            }

            isFit = true;
            return leftSpace;
        }

        /// <summary>
        /// Returns the element with the smallest key and keeps the first one on ties, because only
        /// a strictly smaller key replaces it. Aggregate without a seed throws on an empty source,
        /// which DefaultIfEmpty rules out for the caller.
        /// </summary>
        private static T GetMinObject<T, TU>(IEnumerable <T> source, Func<T, TU> selector) where TU : IComparable<TU>
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");

            var result = source
                .Select(i => new { item = i, key = selector(i) })
                .Aggregate((c, x) => c == null ? x : (x.key.CompareTo(c.key) < 0 ? x : c));

            return result.item;
        }

        static private IEnumerable<double> GetNextItemHeights(IEnumerable<ColumnInfo> columns, double[] itemHeights) {
            int totalNumberOfRows = 0;
            foreach (ColumnInfo col in columns) {
                totalNumberOfRows += col.NumberOfRows;
                // Running total of rows: columns holding 2 and 3 rows yield itemHeights[2] and
                // itemHeights[5], the rows that would follow each of them, or 0 past the end.
                yield return totalNumberOfRows < itemHeights.Length ? itemHeights[totalNumberOfRows] : 0d;
            }
        }
    }
}
