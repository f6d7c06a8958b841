/*
 * Exposes a client view whose LoadSize reads and writes the LoadSize of its underlying progressive
 * implementation.
 */
using C1.LiveLinq.Utils;
using C1.LiveLinq;
using C1.LiveLinq.Threading;

namespace C1.Data
{
	public class ProgressiveView<T> : ClientView<T>, ILoadSizing
	{
		internal ProgressiveView(ProgressiveViewImpl<T> impl) : base(impl) { }

		public int LoadSize
		{
			get
			{
				return ((ProgressiveViewImpl<T>)Root).LoadSize;
			}
			set
			{
				((ProgressiveViewImpl<T>)Root).LoadSize = value;
			}
		}
	}
	
}
