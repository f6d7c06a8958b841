/*
 * Declares named style access; the name parameter of GetStyle defaults to null when omitted.
 */
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IStyleProvider
    {

        _Style GetStyle(string name = null);
        void SetStyle(_Style style, string name);
    }
}
