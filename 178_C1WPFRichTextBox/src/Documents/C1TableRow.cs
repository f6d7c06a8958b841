using System;
#if WINDOWS_UWP
using Windows.UI.Xaml.Markup;
#else
using System.Windows.Markup;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Cells")]
#else
    [ContentProperty("Cells")]
#endif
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
