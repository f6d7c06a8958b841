namespace C1.Scaffolder.Models.Grid
{
    /// <summary>
    /// Settings for detail rows under grid rows; the string properties hold names or functions and
    /// are not checked here.
    /// </summary>
    public class FlexGridDetailProvider
    {

        // Gets or sets the behavior used to create details cells.
        public string CreateDetailCell { get; set; }

        // Gets or sets the conditions under which the detail rows are visible.
        public DetailVisibilityMode DetailVisibilityMode { get; set; }

        //Gets or sets a maximum height for the details rows.
        public int MaxHeight { get; set; }

        // Gets or sets the name or function that determines rows that have details cells.
        public string RowHasDetail { get; set; }

        // Gets or sets detail row template id.
        public string DetailRowTemplateId { get; set; }

        // Gets or sets detail row template content.
        public string DetailRowTemplateContent { get; set; }

        // Gets or sets the behavior used to dispose details cells.
        public string DisposeDetailCell { get; set; }
    }
}
