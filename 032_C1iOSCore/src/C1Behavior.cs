/*
 * Base for behaviors bound to a UIView subtype: Attach and Detach only forward to virtual hooks,
 * which are empty here and which subclasses override.
 */
using UIKit;

namespace C1.iOS.Core {
	public abstract class C1Behavior<T> where T : UIView 
	{
		public void Attach(T view)
		{
			OnAttachedTo(view);
		}

		public void Detach(T o)
		{
			OnDetachingFrom(o);
		}

		protected virtual void OnAttachedTo(T view)
		{

		}

		protected virtual void OnDetachingFrom(T view)
		{

		}
	}
}
