// Stand-in for Owin's IAppBuilder (the Owin package is not served here): the application builder that a start-up
// class receives and that the Web API parts extend with their Use… methods; none of its members is called, so it
// declares none. AppBuilder plays the host's part for the examples.
namespace Owin
{
    public interface IAppBuilder
    {
    }

    /// <summary>The host's application builder.</summary>
    public class AppBuilder : IAppBuilder
    {
    }
}
