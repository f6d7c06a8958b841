namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// The class of Page context.
    /// </summary>
    public class PageContext : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets data source.
        /// </summary>
        public object Source { get; internal set; }

        /// <summary>
        /// Gets or sets the content of the view.
        /// </summary>
        public object Content { get; internal set; }
    }
}
