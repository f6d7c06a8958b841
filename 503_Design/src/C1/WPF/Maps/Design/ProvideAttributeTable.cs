namespace C1.WPF.Maps.Design
{
    using System.Windows.Markup;
    using System.ComponentModel.Design;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.XPath;
    using System.ComponentModel.Composition;
    using Microsoft.Windows.Design.Metadata;
    using System.Windows.Controls.Primitives;
    using Microsoft.Windows.Design.PropertyEditing;

    /// <summary>
    ///     Design-time attribute table provider for the map controls.
    /// </summary>
    public class ProvideAttributeTable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProvideAttributeTable"/> class.
		/// </summary>
		public ProvideAttributeTable()
		{
		}
	}
}
