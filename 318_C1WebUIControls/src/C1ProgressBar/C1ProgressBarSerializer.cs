namespace C1.Web.UI.Controls.C1ProgressBar
{
    /// <summary>
    /// Defines the <see cref="C1ProgressBarSerializer"/> class.
    /// </summary>
    public class C1ProgressBarSerializer : C1BaseSerializer<C1ProgressBar, object, object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ProgressBarSerializer"/> class.
        /// </summary>
        /// <param name="obj">The object for serialization.</param>
        public C1ProgressBarSerializer(object obj) : base(obj) { }
    }
}
