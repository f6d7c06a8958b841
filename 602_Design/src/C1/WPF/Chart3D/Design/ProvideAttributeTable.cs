/*
 * Declares a public class with no members inside the Chart3D design namespace.
 */
using System.Windows;
using Microsoft.Windows.Design.Metadata;
using C1.WPF.Chart3D;
using C1.WPF.Chart3D.Design;

namespace C1.WPF.Chart3D.Design
{
    public class ProvideAttributeTable
    {
    }
}
