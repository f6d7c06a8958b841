using System.Threading;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides the context of a long operation.
    /// </summary>
    internal interface IExecutionContext
    {
        /// <summary>
        /// Gets the token used to cancel the operation.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Reports the progress of a long operation.
        /// </summary>
        /// <param name="complete">The completed part of the operation.</param>
        /// <param name="canCancel">Indicates whether the operation can be cancelled.</param>
        /// <returns>The value returned to the operation.</returns>
        bool OnLongOperation(double complete, bool canCancel);
    }
}
