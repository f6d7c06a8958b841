using System;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Localization;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;


namespace C1.Web.Mvc.Fluent
{
	public abstract partial class FlexGridBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Make the grid scroll into the given point
		/// </summary>
		/// <param name="left">Left</param>
		/// <param name="top">Top</param>
		/// <returns>Current builder</returns>
		public virtual TBuilder ScrollIntoView(int left, int top)
		{
			Object.ScrollPosition = new Point(left, top);
			return this as TBuilder;
		}

		/// <summary>
		/// Creates a selection using the specified boundaries.
		/// </summary>
		/// <param name="row">Row index</param>
		/// <param name="col">Column index</param>
		/// <param name="row2">Second row</param>
		/// <param name="col2">Second column</param>
		/// <returns>Current builder</returns>
		public virtual TBuilder Select(int row, int col, int? row2, int? col2)
		{
            Object.Selection = new CellRange(row, col, row2 ?? row, col2 ?? col);
			return this as TBuilder;
		}


        /// <summary>
        /// Define Columns in builder way.
        /// </summary>
        /// <param name="builder"></param>
		public virtual TBuilder Columns(Action<ListItemFactory<Column, ColumnBuilder>> builder)
		{
			builder(new ListItemFactory<Column, ColumnBuilder>(Object.Columns,
				() => new Column(Object.Helper),
				col => new ColumnBuilder(col)));
			return this as TBuilder;
		}

        /// <summary>
        /// Define ColumnGroups in builder way.
        /// </summary>
        /// <param name="builder"></param>
        public virtual TBuilder ColumnGroups(Action<ListItemFactory<Column, ColumnBuilder>> builder)
        {
            builder(new ListItemFactory<Column, ColumnBuilder>(Object.Columns,
                () => new Column(Object.Helper),
                col => new ColumnBuilder(col)));
            return this as TBuilder;
        }

        /// <summary>
        /// Add grid extender.
        /// </summary>
        /// <param name="extender">Extender object</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("This is no longer used, just remove it.  Please use specific extender instead.")]
        public virtual TBuilder AddExtender(Extender extender)
        {
            Object.Extenders.Add(extender);
            return this as TBuilder;
        }

        /// <summary>
        /// Defines the data field names for grouping.
        /// </summary>
        /// <param name="names">Field names</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder GroupBy(params string[] names)
        {
            var x = names.Select(n => new PropertyGroupDescription { PropertyName = n });
            Object.AddGroupDescriptions(x);
            return this as TBuilder;
        }

        /// <summary>
        /// Defines the data field name and direction for sorting.
        /// </summary>
        /// <param name="names">Field names</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OrderBy(params string[] names)
        {
            var x = names.Select(n => new SortDescription { Property = n, Ascending = true });
            Object.AddSortDescriptions(x);
            return this as TBuilder;
        }

        /// <summary>
        /// Defines the data field name and direction for sorting.
        /// </summary>
        /// <param name="names">Field names</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OrderByDescending(params string[] names)
        {
            var x = names.Select(n => new SortDescription { Property = n, Ascending = false });
            Object.AddSortDescriptions(x);
            return this as TBuilder;
        }

        /// <summary>
        /// Specified fixed page size, an area will generated to control the page size.
        /// </summary>
        public virtual TBuilder PageSize(int pageSize)
        {
            Object.PageSize = pageSize;
            Bind(itemsSourceBuilder => itemsSourceBuilder.PageSize(pageSize));
            return this as TBuilder;
        }

        /// <summary>
        /// Allows to show column footers.
        /// </summary>
        public virtual TBuilder ShowColumnFooters(bool value = true, string rowHeaderText = null)
        {
            Object.ShowColumnFooters = value;
            Object.ColumnFootersRowHeaderText = rowHeaderText;
            return this as TBuilder;
        }

        /// <summary>
        /// Define the initial number of rows and columns rendered in FlexGrid or FlexGrid+Flat.
        /// </summary>
        /// <param name="numberRow">number of rows in the initial rendering</param>
        /// <param name="numberColumn">number of columns in the initial rendering</param>
        /// <returns></returns>
        public virtual TBuilder VirtualizationThresholds(int numberRow, int numberColumn)
        {
            Object.VirtualizationThresholds[0] = numberRow;
            Object.VirtualizationThresholds[1] = numberColumn;
            return this as TBuilder;
        }

        /// <summary>
        /// Define header in builder way.
        /// </summary>
        /// <param name="builder"></param>
        public virtual TBuilder HeaderTemplate(Action<HeaderTemplateBuilder> builder)
        {
            if (builder == null)
            {
                Object.HeaderTemplate = null;
                return this as TBuilder;
            }

            Object.HeaderTemplate = new HeaderTemplate();
            Object.HeaderTemplate.Cells = new List<HeaderTemplateCell>();
            builder(new HeaderTemplateBuilder(Object.HeaderTemplate));

            // Make sure no cell overlapped
            if (Object.HeaderTemplate.Cells.Count != 0)
            {
                var cells = Object.HeaderTemplate.Cells;

                for (int i = 0; i < cells.Count - 1; i++)
                {
                    for (int j = i+1; j < cells.Count; j++)
                    {
                        // Compare column
                        bool isColOverlapped =
                            cells[i].Col <= cells[j].Col + cells[j].ColSpan - 1
                            && cells[i].Col + cells[i].ColSpan - 1 >= cells[j].Col;

                        // Compare row
                        bool isRowOverlapped =
                            cells[i].Row <= cells[j].Row + cells[j].RowSpan - 1
                            && cells[i].Row + cells[i].RowSpan - 1 >= cells[j].Row;

                        // Throw exception if overlapped
                        if (isColOverlapped && isRowOverlapped)
                        {
                            throw new ArgumentException(Resources.HeaderTemplateExceptionOverlapped);
                        }
                    }
                }
            }

            return this as TBuilder;
        }


        /// <summary>
        /// Define the default width of the column by the given data type.
        /// </summary>
        public virtual TBuilder DefaultTypeWidth(DataType dataType, int width)
        {
            var key = ((int)dataType).ToString();
            IDictionary<string, int> dict = Object.DefaultTypeWidth;
            if (dict.ContainsKey(key))
            {
                dict[key] = width;
            }
            else
            {
                dict.Add(key, width);
            }
            return this as TBuilder;
        }

    }

}
