/*
 * Declares an internal three-value enum whose members are numbered 0, 1 and 2 by default.
 */
namespace C1.Util.Licensing
{
    internal enum LicenseLevel
    {
        First,Second,Third
    }
}
