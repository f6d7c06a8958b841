using System;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    /// <summary>
    /// Provides data for the <see cref="C1List.Filter"/> event.
    /// </summary>
    public class FilterEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; handlers can read the expression but not change it.
        /// </summary>
        private string _condition;

        /// <summary>
        /// The filter condition expression: for example, "Amount &gt; 100".
        /// </summary>
        public string Condition
        {
            get
            {
                return _condition;
            }
        }

        internal FilterEventArgs(string cond)
        {
            _condition = cond;
        }
    }
}
