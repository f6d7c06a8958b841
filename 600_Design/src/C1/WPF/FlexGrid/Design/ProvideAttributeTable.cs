using System.Windows.Controls;

#if MICROSOFT_WINDOWS_DESIGN_COMPONENTMODEL
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
#elif ECLIPSE_COMPONENTMODEL
using Eclipse.Design.Framework;
using Eclipse.Design.Framework.Interaction;
using Eclipse.Design.Framework.Metadata;
using Eclipse.Design.Framework.Model;
#endif

namespace C1.WPF.FlexGrid.Design
{
    /// <summary>
    /// Provide attribute table for the assembly. Used by VisualStudio only and 
    ///   will not be loaded at run time.
    /// </summary>
    public class ProvideAttributeTable
    {

    }
}
