using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Print;
using C1.Silverlight.RichTextBox.Provider;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents a C1PrintViewTool with large icon.
    /// </summary>
    public class C1PrintViewLargeTool : C1PrintViewTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1PrintViewLargeTool"/> class.
        /// </summary>
        public C1PrintViewLargeTool()
        {
            // set default style
            DefaultStyleKey = typeof(C1PrintViewLargeTool);
        }
    }
}
