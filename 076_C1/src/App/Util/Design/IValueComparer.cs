/*
 * Contract for an equality test between two objects of any type.
 */
namespace App.Util.Design
{
    using System.ComponentModel.Design;
    using System.Drawing.Design;

    internal interface IValueComparer
    {
        bool Equals(object x, object y);
    }
}
