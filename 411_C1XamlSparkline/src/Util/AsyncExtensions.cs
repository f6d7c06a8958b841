using Windows.Foundation;

namespace C1.Xaml.Sparkline.Util
{
	/// <summary>
	/// The class to perform an asynchronous operation.
	/// </summary>
	internal static class AsyncExtensions
	{
		/// <summary>
		/// Start an async operation and waits for it to complete.
		/// </summary>
		/// <typeparam name="T">Type of the result of an asynchronous operation.</typeparam>
		/// <param name="op">An object instance of  <see cref="IAsyncOperation{T}"/>.</param>
		/// <returns>Returns the completed result.</returns>
		public static T GetResultSynchronously<T>(this IAsyncOperation<T> op)
		{
			if (op == null)
			{
				throw new ArgumentNullException();
			}
			// An operation that has already completed is read directly, without creating a Task.
			if (op.Status == AsyncStatus.Completed)
			{
				return op.GetResults();
			}
			var task = op.AsTask();
			// Blocks the calling thread; a failed or cancelled operation surfaces here as an
			// AggregateException.
			task.Wait();
			return task.Result;
		}
	}
}
