using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using System.Collections.ObjectModel;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Represents the control that displays a summary of validation errors for input controls.
    /// </summary>
    public class GaldaZoPanelValidationSummary : Control
    {
        /// <summary>
        /// Identifies <c>Errors</c> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ErrorsProperty =
            DependencyProperty.Register(
                "Errors",
                typeof(ObservableCollection<ErrorInfo>),
                typeof(GaldaZoPanelValidationSummary),
                null);

        /// <summary>
        /// Gets a value indicating whether the <see cref="GaldaZoPanelValidationSummary"/> has errors.
        /// </summary>
        public bool HasErrors
        {
            // False when Errors is null, because a null count compared with 0 is false.
            get { return Errors?.Count > 0; }
        }

        /// <summary>
        /// Gets or sets an observable collection of ErrorInfo objects that contains information about the validation errors.
        /// </summary>
        /// <value>An observable collection of ErrorInfo objects.</value>
        public ObservableCollection<ErrorInfo> Errors
        {
            get
            {
                return (ObservableCollection<ErrorInfo>)this.GetValue(ErrorsProperty);
            }
            set
            {
                this.SetValue(ErrorsProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoPanelValidationSummary"/> control.
        /// </summary>
        public GaldaZoPanelValidationSummary()
        {
            // Set default style key
            DefaultStyleKey = typeof(GaldaZoPanelValidationSummary);
        }
    }
}
