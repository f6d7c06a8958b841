using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace C1.Data
{
    /// <summary>
    /// Provides data for the <see cref="ClientView{T}.Loaded"/> event.
    /// </summary>
    public class ClientViewLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// Values are fixed at construction; only the handled flag can change after that.
        /// </summary>
        int totalItemCount;

        Exception error;

        IEnumerable items;

        /// <summary>
        /// Gets the number of queried result data items.
        /// </summary>
        public int TotalItemCount
        {
            get
            {
                return totalItemCount;
            }
        }

        /// <summary>
        /// Gets the error that occurred during the query.
        /// </summary>
        public Exception Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an <see cref="Error">error</see> was captured during the query.
        /// </summary>
        public bool HasError
        {
            get
            {
                return this.Error != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this error has been marked as handled.
        /// </summary>
        public bool IsErrorHandled { get; private set; }

        /// <summary>
        /// Marks the error as handled.
        /// </summary>
        public void MarkErrorAsHandled()
        {
            // Handlers call this to flag the error as handled; the flag cannot be cleared again.
            this.IsErrorHandled = true;
        }

        /// <summary>
        /// Gets the data items queried. 
        /// </summary>
        public IEnumerable Items
        {
            get { return items; }
        }

        /// <summary>
        /// Gets the <see cref="ValidationResult"/> from data validation on the server.
        /// </summary>
        internal IEnumerable<ValidationResult> ValidationResults { get; private set; }


        internal ClientViewLoadedEventArgs(IEnumerable items, int totalItemCount, Exception error, IEnumerable<ValidationResult> validationErrors = null)
        {
            this.items = items;
            this.totalItemCount = totalItemCount;
            this.error = error;
            // Never null: a missing list becomes an empty sequence, so callers can enumerate
            // without checking.
            this.ValidationResults = validationErrors ?? Enumerable.Empty<ValidationResult>();
        }

        internal static ClientViewLoadedEventArgs FromQueryResult<T>(IQueryResult<T> result)
        {
            return new ClientViewLoadedEventArgs(result.Items, result.TotalItemCount, result.Error, result.ValidationErrors);
        }
    }
}
