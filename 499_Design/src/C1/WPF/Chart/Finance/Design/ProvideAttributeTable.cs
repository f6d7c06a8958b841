using System;
using System.Windows;

namespace C1.WPF.Chart.Finance.Design
{
    /// <summary>
    /// Custom Attribute Table Builder.
    /// </summary>
    public class ProvideAttributeTable
    {
    }
}
