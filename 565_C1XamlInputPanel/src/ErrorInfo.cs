using System.ComponentModel;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Represents the data error that occurs. 
    /// </summary>
    public class ErrorInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// ErrorInputName, ErrorContent and ErrorType decide equality in ErrorInfoEquality. The
        /// brushes only affect display.
        /// </summary>
        private string _errorInputName;
        private string _errorContent;
        private Brush _validationHeaderForeground;
        private Brush _validationContentForeground;
        /// <summary>
        /// An error defaults to the ValidationResult type.
        /// </summary>
        private ErrorType _errorType = ErrorType.ValidationResult;

        /// <summary>
        /// Gets or sets the name of the input that the error message is bound to.
        /// </summary>
        public string ErrorInputName
        {
            get
            {
                return _errorInputName;
            }
            set
            {
                // Every set raises PropertyChanged, even when the value is unchanged.
                _errorInputName = value;
                NotifyPropertyChanged(nameof(ErrorInputName));
            }
        }

        /// <summary>
        /// Gets or sets the error message that occurs.
        /// </summary>
        public string ErrorContent
        {
            get
            {
                return _errorContent;
            }
            set
            {
                _errorContent = value;
                NotifyPropertyChanged(nameof(ErrorContent));
            }
        }

        /// <summary>
        /// Gets or sets the type of the data error.
        /// </summary>
        public ErrorType ErrorType
        {
            get
            {
                return _errorType;
            }
            set
            {
                _errorType = value;
                NotifyPropertyChanged(nameof(ErrorType));
            }
        }
        /// <summary>
        /// Gets or sets the foreground color of ErrorInfo HeaderTemplate.
        /// </summary>
        public Brush ValidationHeaderForeground
        {
            get
            {
                return _validationHeaderForeground;
            }
            set
            {
                _validationHeaderForeground = value;
                NotifyPropertyChanged(nameof(ValidationHeaderForeground));
            }
        }
        /// <summary>
        /// Gets or sets the foreground color of ErrorInfo ContentTemplate.
        /// </summary>
        public Brush ValidationContentForeground
        {
            get
            {
                return _validationContentForeground;
            }
            set
            {
                _validationContentForeground = value;
                NotifyPropertyChanged(nameof(ValidationContentForeground));
            }
        }

        /// <summary>
        /// Occurs when the value of a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
