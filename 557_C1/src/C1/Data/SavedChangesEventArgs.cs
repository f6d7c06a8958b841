/*
 * Carries the outcome of a save. A handler calls MarkErrorAsHandled to acknowledge an error, and
 * C1DataSourceScope then does not rethrow it.
 */
namespace C1.Data
{
    using System;

    public class SavedChangesEventArgs : EventArgs
    {
        internal SavedChangesEventArgs(Exception error)
        {
            this.Error = error;
        }

        public void MarkErrorAsHandled()
        {
            this.IsErrorHandled = true;
        }

        public bool HasError
        {
            get
            {
                // A null Error means the save succeeded.
                return (this.Error != null);
            }
        }

        public Exception Error { get; private set; }

        public bool IsErrorHandled { get; private set; }
    }
}
