/*
 * Declares an empty internal class with no members.
 */
namespace FlexGridSutdy200211004
{
    internal class Startup
    {
    }
}
