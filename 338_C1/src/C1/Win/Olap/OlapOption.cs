/*
 * Internal enumeration of five members, numbered zero through four.
 */
namespace C1.Win.Olap
{
    internal enum OlapOption
    {
        Option1,
        Option2,
        Option3,
        Option4,
        Option5
    }
}
