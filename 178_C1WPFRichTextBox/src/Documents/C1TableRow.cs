using System;
using System.Windows.Markup;

namespace C1.WPF.RichTextBox.Documents
{
    [ContentProperty("Cells")]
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
