/*
 * Turns a false progress report from an execution context into an OperationCanceledException,
 * always reporting the step as cancellable.
 */
using System;

namespace C1.Xaml.Document
{
  /// <summary>
  /// Вспомогательные методы
  /// </summary>
  internal static class IExecutionContextExt
  {
    public static void LongOperationThrowIfCancelled(this IExecutionContext executionContext, double complete)
    {
      if (!executionContext.OnLongOperation(complete, true))
      {
        throw new OperationCanceledException();
      }
    }
  }
}
