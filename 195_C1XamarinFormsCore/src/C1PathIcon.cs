using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// Represents a <see cref="C1Icon"/> that draws an irregular shape defined by using the <see cref="Path"/> element.
    /// </summary>
    public class C1PathIcon : C1VectorIcon
    {
        /// <summary>
        /// Identifies the <see cref="Data"/> bindable property.
        /// </summary>
        #region ** dependency property
        public static readonly BindableProperty DataProperty = BindablePropertyEx.Register<C1PathIcon, string>(
            nameof(Data),
            "",
            (s, o, n) => s.UpdateGeometry());
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PathIcon"/> class.
        /// </summary>
        public C1PathIcon()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the path data.
        /// </summary>
        public string Data
        {
            // Defaults to an empty string rather than null. Every assignment, including those made
            // by the templates, reruns UpdateGeometry through the change callback.
            get { return (string)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
