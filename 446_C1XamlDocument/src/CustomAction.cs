/*
 * Declares an empty abstract base class that only subclasses can instantiate.
 */
namespace C1.Xaml.Document
{
    internal abstract class CustomAction
    {
        protected CustomAction()
        {
        }
    }
}
