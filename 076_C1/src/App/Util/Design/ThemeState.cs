/*
 * Theme flag with three states, where a default-initialized value is Unknown, the zero member.
 */
namespace App.Util.Design
{
    internal enum ThemeState
    {
        Unknown,
        Enabled,
        Disabled
    }
}
