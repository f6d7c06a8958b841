// Written for the build from its caller (C1Icon): the marker that the suite's cores put on objects that hold dependency
// properties (as the mobile cores' classes wear it); nothing calls a member through it here.
namespace C1.Xaml
{
    public interface IDependencyObject
    {
    }
}
