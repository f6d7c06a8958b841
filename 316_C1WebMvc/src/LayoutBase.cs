/*
 * Abstract Service subclass whose constructor runs the base constructor, then an empty Initialize
 * step.
 */
namespace C1.Web.Mvc
{
    public abstract class LayoutBase : Service
    {
        void Initialize()
        {
        }

        protected LayoutBase() : base()
        {
            Initialize();
        }
    }
}
