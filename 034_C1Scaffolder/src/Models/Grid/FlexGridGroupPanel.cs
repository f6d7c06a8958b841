namespace C1.Scaffolder.Models.Grid
{
    /// <summary>
    /// The <see cref="FlexGridGroupPanel"/> can be used for grouping. Sets the group panel properties.
    /// </summary>    
    public class FlexGridGroupPanel
    {
        /// <summary>
        /// Defaults cap the panel at 6 groups and hide grouped columns.
        /// </summary>
        public FlexGridGroupPanel()
        {
            MaxGroups = 6;
            HideGroupedColumns = true;
        }

        // Gets or sets the maximum number of groups to be shown in the GroupPanel.
        public int MaxGroups { get; set; }

        // Gets or sets a jQuery selector that determines which elements should be paired with this GroupPanel
        // control.
        public string Selector { get; set; }

        // Gets or sets a value that determines whether to hide the columns that are grouped.
        public bool HideGroupedColumns { get; set; }

        // Gets or sets the text that is displayed when the GroupPanel has no grouped columns.
        // For example 'Drag column headers here to create groups'.
        public string Placeholder { get; set; }
    }
}
