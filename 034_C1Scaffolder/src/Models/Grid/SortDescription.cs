namespace C1.Scaffolder.Models.Grid
{
    /// <summary>
    /// Represents a sort description.
    /// </summary>
    public class SortDescription
    {
         /// <summary> Indicates whether the sort is enabled or not. </summary>
        public bool Enabled { get; set; }

        /// <summary> Indicates if the sort is ascending. </summary>
        public bool Ascending { get; set; }

        /// <summary> Gets or sets the property name that specifies the property to sort on. </summary>
        public string Property { get; set; }
    }

    /// <summary>
    /// Represents the settings for <see cref="PropertyGroupDescription "/>.
    /// </summary>
    public class PropertyGroupDescription
    {
        /// <summary> Indicates whether the sort is enabled or not. </summary>
        public bool Enabled { get; set; }

        /// <summary> Gets or sets the name of the property from which to retrieve the group name. </summary>
        public string PropertyName { get; set; }
    }
}
