/*
 * Declares a design-time attribute table builder that adds nothing and relies entirely on the
 * inherited AttributeTableBuilder behavior.
 */
using System.ComponentModel.Design;
using System.Windows;
using Microsoft.Windows.Design.Metadata;

namespace C1.WPF.RichTextBox.Toolbar.Design
{
	public class ProvideAttributeTable : AttributeTableBuilder
	{
	}
}
