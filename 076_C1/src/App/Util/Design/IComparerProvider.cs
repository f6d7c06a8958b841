/*
 * Contract that hands out an IValueComparer looked up by a string name.
 */
namespace App.Util.Design
{
    internal interface IComparerProvider
    {
        IValueComparer GetComparer(string name);
    }
}
