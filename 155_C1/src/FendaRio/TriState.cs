/*
 * Auto is zero and so the default; True is 1 and False is 2.
 */
namespace C1.FendaRio
{
    public enum TriState
    {
        Auto,
        True,
        False
    }
}
