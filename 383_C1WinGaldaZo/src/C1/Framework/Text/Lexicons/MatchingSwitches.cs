/*
 * Two matching options, none and priority, with distinct values.
 */
namespace C1.Framework.Text.Lexicons
{
    public enum MatchingSwitches
    {
        None = 0x0,

        Priority = 0x1
    }
}
