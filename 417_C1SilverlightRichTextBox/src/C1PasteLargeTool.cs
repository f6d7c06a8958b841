using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Provider;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents a C1PasteTool with large icon
    /// </summary>
    public class C1PasteLargeTool : C1PasteTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1PasteLargeTool"/> class.
        /// </summary>
        public C1PasteLargeTool()
        {
            // set default style
            DefaultStyleKey = typeof(C1PasteLargeTool);
        }
    }
}
