using System.Linq;
using System.Windows;

#pragma warning disable 1591

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides access to the control resources of <see cref="PriteVel"/>.
    /// </summary>
    /// <remarks>
    /// <para>The resources, such as <see cref="IsEmpty"/>, <see cref="Day"/>, <see cref="Week"/> are the value of the appropriate properties in the <b>C1.WPF.DataFilter.Resources.Resources</b> string resource class. The name of each property directly maps to the identifier of the appropriate 
    /// string in the resource.</para>
    /// <para tag="xaml">Once the references are set up, <see cref="DataFilterResources"/> provides the strings for the UI. For example, specify 
    /// those UI strings by using the following code in XAML:
    /// <code>&lt;dataFilter:PriteVel 
    /// IsEmptyText="{Binding Source={x:Static dataFilter:DataFilterResources.IsEmpty}}"/></code></para>
    /// <para tag="C#">The following markup shows how to get data from <see cref="DataFilterResources"/>:
    /// <code>// C#
    /// C1.WPF.DataFilter.DataFilterResources.IsEmpty ;</code>
    /// </para>
    /// </remarks>
    public class DataFilterResources : global::C1.WPF.DataFilter.Resources.Resources
    {
    }
}
