// Taken across from the WPF copy (178_C1WPFRichTextBox/src/Documents/C1TableRow.cs): no UWP part holds this class. The namespace and the WPF usings were
// changed to UWP's (Windows.UI.Xaml), the [ContentProperty] attribute to UWP's form (Name = ...).
using System;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.RichTextBox.Documents
{
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Cells")]
    public class C1TableRow : C1Block
    {
        /// <summary>
        /// Each call returns a new wrapper over Children, and markup cells are added through it.
        /// </summary>
        public ProxyCollection<C1TableCell> Cells
        {
            get
            {
                return new ProxyCollection<C1TableCell>(Children);
            }
        }

        /// <summary>
        /// A type is accepted when the check for C1TableCell passes.
        /// </summary>
        public override bool IsValidChild(Type type)
        {
            return typeof(C1TableCell).IsValidChild(type);
        }

        internal void Add(C1TableCell cell)
        {
            Children.Add(cell);
        }

        internal double Rate { get; set; }
    }
}
