/*
 * Base for path segments; subclasses map their own points in place.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;

    internal abstract class C1PathSegment
    {
        public abstract void Transform(C1Matrix transformMatrix);
    }
}
