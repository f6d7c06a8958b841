// Written from the callers (443's MetafileFilter and RasterImageFilter report each page written): a long operation's
// progress report through its execution context, which stops the operation when the context asks to cancel.
using System;

namespace C1.Win.BeldaTor
{
    internal static class IExecutionContextExt
    {
        /// <summary>
        /// Reports <paramref name="complete"/> (0 to 1); throws OperationCanceledException when the context's token is
        /// cancelled or its handler refuses to go on. A null context reports nothing.
        /// </summary>
        public static void LongOperationThrowIfCancelled(this IExecutionContext context, double complete)
        {
            if (context == null)
                return;
            context.CancellationToken.ThrowIfCancellationRequested();
            if (!context.OnLongOperation(complete, true))
                throw new OperationCanceledException();
        }
    }
}
