using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox.Core;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Print;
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
    /// Represents the C1PrintViewTool tool.
    /// </summary>
    public class C1PrintViewTool : C1ToggleButtonTool<TextViewMode?>
    {
        const string _template =
                "<ItemsPanelTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" \r\n" +
                "                xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n" +
                "                xmlns:c1=\"http://schemas.veltenor.com/winfx/2006/xaml\">\r\n" +
                    "                <c1:C1PagesPanel /></ItemsPanelTemplate>";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PrintViewTool"/> class.
        /// </summary>
        public C1PrintViewTool()
        {
            // set default style
            DefaultStyleKey = typeof(C1PrintViewTool);

            // set tooltip
            this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.View_PrintLayout);
        }

        /// <summary>
        ///     Sets the value
        /// </summary>
        /// <param name="range">The range</param>
        /// <param name="value">The value</param>
        protected override void SetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range, TextViewMode? value)
        {
            // set print panel tempalte
            RichTextBox.PrintPanelTemplate = C1.Silverlight.PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(_template);

            // set view mode
            RichTextBox.ViewMode = value.Value;

            // set page view mode
            RichTextBox.PageViewMode = PageViewMode.None;
        }

        /// <summary>
        ///     Gets the value
        /// </summary>
        /// <param name="range">The range</param>
        /// <returns>The value</returns>
        protected override TextViewMode? GetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
        {
            return RichTextBox.ViewMode;
        }

        /// <summary>
        ///     Gets the checked value
        /// </summary>
        protected override TextViewMode? CheckedValue
        {
            get { return TextViewMode.Print; }
        }

        /// <summary>
        ///     Gets the un checked value
        /// </summary>
        protected override TextViewMode? UnCheckedValue
        {
            get { return TextViewMode.Draft; }
        }
    }
}
