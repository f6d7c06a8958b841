/*
 * Declares the type GcZoomDesigner passes as SR<Resource> when fetching its smart-tag strings.
 */
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using C1.Util.Resources;

namespace C1.Win.TouchToolKit.Design.Resources
{
    internal class Resource
    {
        public Resource()
        {
        }
    }
}
