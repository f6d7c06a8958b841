using System.Collections.ObjectModel;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the list of scheduler's <see cref="GroupStyle"/>s.
    /// </summary>
    public class IntervalGroupStyleCollection : ObservableCollection<GroupStyle>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="IntervalGroupStyleCollection"/> class.
        /// </summary>
        public IntervalGroupStyleCollection()
            : base()
        {
        }
    }
}
