namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// Single shared listener that ignores all dependencies; the private constructor makes Instance
	/// the only object.
	/// </summary>
	internal class EmptyListener<T> : IListener<T>
	{
		public static readonly EmptyListener<T> Instance = new EmptyListener<T>();
		private EmptyListener()
		{
		}

		/// <summary>
		/// The item is added as a dependency to the graph. This call has no effect because there is no need to
		/// evaluate changes.
		/// </summary>
		/// <param name="item">Ignored.</param>
		public void StartListening(T item)
		{
		}

		/// <summary>
		/// The item is removed as a dependency from the graph. This call has no effect because there is no need to
		/// evaluate changes.
		/// </summary>
		/// <param name="item">Ignored.</param>
		public void StopListening(T item)
		{
		}

		/// <summary>
		/// Removes all added dependencies from the graph. This call has no effect because there is no need to
		/// evaluate changes.
		/// </summary>
		public void Clear()
		{
		}
	}
}
