// Written for the build from its callers (this part's CheckListBehavior, FlexGridDetailProvider,
// FullTextFilterBehavior): the Android core's behaviour base, after the iOS core's (032) in the core's namespace.
// It lives in the grid's assembly, which alone has behaviours on Android.
using Android.Views;

namespace C1.Android.Core
{
    /// <summary>
    /// Base for behaviours attached to a view; both hooks do nothing unless a subclass overrides them.
    /// </summary>
    public abstract class C1Behavior<T> where T : View
    {
        public void Attach(T view)
        {
            OnAttachedTo(view);
        }

        public void Detach(T view)
        {
            OnDetachingFrom(view);
        }

        protected virtual void OnAttachedTo(T view)
        {
        }

        protected virtual void OnDetachingFrom(T view)
        {
        }
    }
}
