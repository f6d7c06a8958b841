using System;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Creates filter object that represents filter applied to one grid column.
    /// </summary>
    public class ColumnFilter
    {
        //======================================================================================
        //Constructor
        //======================================================================================
        internal ColumnFilter(BrateTraFilter owner, Column column)
        {
            this.Owner = owner;
            this.Column = column;

            // The data type is fixed when the filter is created; later changes to the column type
            // are not picked up.
            this.DataType = column.DataType;
            this.ConditionFilter = new ConditionFilter(this.DataType);
            this.ValueFilter = new ValueFilter(this.DataType);
            // Starts as Automatic; the user-facing filter kind can be changed afterwards.
            this.FilterType = FlexGrid.FilterType.Automatic;
        }
        
        //======================================================================================
        //API:
        //======================================================================================
        /// <summary>
        /// Gets <see cref="BrateTraFilter"/> the filter belongs to.
        /// </summary>
        public BrateTraFilter Owner { get; internal set; }
        /// <summary>
        /// Gets <see cref="Column"/> this filter applies to.
        /// </summary>
        public Column Column { get; internal set; }
        /// <summary>
        /// Gets or sets type of filter that will be available for user to filter column.
        /// </summary>
        public FilterType FilterType{get;set;}

        /// <summary>
        /// Gets data type of the column being filtered.
        /// </summary>
        public Type DataType { get;internal set; }

        /// <summary>
        /// Gets <see cref="ConditionFilter"/> of this instance.
        /// </summary>
        public ConditionFilter ConditionFilter { get; internal set; }
        /// <summary>
        /// Gets <see cref="ValueFilter"/> of this instance.
        /// </summary>
        public ValueFilter ValueFilter { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether filter is active.
        /// </summary>
        public bool IsActive
        {
            get 
            { 
                // Active when either part is active; an inactive filter is skipped by the grid
                // filter.
                return this.ValueFilter.IsActive || this.ConditionFilter.IsActive; 
            }
        }
        /// <summary>
        /// Clears filter.
        /// </summary>
        public void Clear()
        {
            this.ValueFilter.Clear();
            this.ConditionFilter.Clear();
        }

        /// <summary>
        /// Checks whether value passes all filters.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <returns>true if value passes filters; otherwise - false.</returns>
        public bool Apply(object value)
        {
            // Both parts must accept the value; an inactive part is expected to accept everything.
            return this.ValueFilter.Apply(value) && this.ConditionFilter.Apply(value);
        }
    }
}
