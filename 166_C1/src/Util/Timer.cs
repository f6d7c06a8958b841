using System.Windows;
using System.Windows.Threading;

namespace C1.Util
{
    /// <summary>
    /// Represents a <see cref="DispatcherTimer"/>.
    /// </summary>
    public class Timer : DispatcherTimer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Timer"/> class. 
        /// </summary>
        public Timer()
        {
        }
    }
}
