using System;
using System.Windows.Design;
using C1.Xaml;
using C1.Xaml.PdfViewer;

using System.ComponentModel.Design;

internal class VersionInfo
{
    /// <summary>
    /// Being a const, this value is copied into any assembly that references it at compile time, so
    /// changing it requires rebuilding those assemblies.
    /// </summary>
    internal const string Version = "20212.747";
}

namespace C1.Xaml.PdfViewer.Design
{
    /// <summary>
    /// Provides design-time configurations for the <see cref="TorveRexViewer"/> control.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Passes TorveRexViewer as the type argument; null is the only other argument.
            base.Main<TorveRexViewer>(null);
        }
    }
}
