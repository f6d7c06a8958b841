// Stand-in for the toolbox attribute of Visual Studio's XAML designer API (Microsoft.Windows.Design), which no
// registry serves: it tells the designer whether a type is offered in the toolbox. Called members only, written
// from the metadata parts' calls (450_Design, 577_Design).
using System;

namespace Microsoft.Windows.Design
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public static readonly ToolboxBrowsableAttribute No = new ToolboxBrowsableAttribute(false);

        public ToolboxBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        public bool Browsable { get; private set; }
    }
}
