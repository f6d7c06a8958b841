namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines parameters used during the printing of a document.
    /// </summary>
    public class C1PrintOptions
    {
        private string _printJobName;

        /// <summary>
        /// Copies one <see cref="C1PrintOptions"/> to another.
        /// </summary>
        /// <param name="source">Source <see cref="C1PrintOptions"/> instance.</param>
        public void AssignFrom(C1PrintOptions source)
        {
            // Only the job name is copied. The other options are fixed values with no state.
            _printJobName = source._printJobName;
        }

        /// <summary>
        /// Fixed at true and cannot be set through this class, as are PageScaling and CenterPage.
        /// </summary>
        internal bool AutoRotate
        {
            get { return true; }
        }

        internal PageScaling PageScaling
        {
            get { return PageScaling.ReduceToPaper; }
        }

        internal bool CenterPage
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the name of the print job to appear in printer queue.
        /// </summary>
        public string PrintJobName
        {
            get { return _printJobName; }
            set { _printJobName = value; }
        }
    }
}
