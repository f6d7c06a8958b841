namespace C1.Silverlight.RichTextBox
{
    using System.Windows;
    using C1.Silverlight.RichTextBox.Resources;
    using System.Windows.Controls;
using C1.Silverlight.RichTextBox.Documents;
using C1;

    /// <summary>
    /// Class provides zoom 100% tool.
    /// </summary>
    public class C1Zoom100PercentTool : C1ButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Zoom100PercentTool"/> class.
        /// </summary>
        public C1Zoom100PercentTool()
            : base()
        {
            this.DefaultStyleKey = typeof(C1Zoom100PercentTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_Zoom100PercentTool);
        }

        #region private consts

        /// <summary>
        /// A single column pages panel, assigned to the editor as its print layout each time the
        /// button is pressed.
        /// </summary>
        private const string PrintPanelTemplate =
               "<ItemsPanelTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" \r\n" +
                "                xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n" +
                "                xmlns:c1=\"http://schemas.veltenor.com/winfx/2006/xaml\">\r\n" +
                "                <c1:C1PagesPanel Columns=\"1\" /></ItemsPanelTemplate>";

        #endregion

        #region implementation of CommandButton

        /// <summary>
        /// The action is called when <see cref="ButtonBase.Click"/> event raised by this instance.
        /// Takes effect only when the <see cref="C1ButtonTool.Command"/> is <see langword="null"/>.
        /// In subclasses you should override this method to implement your own logic.
        /// </summary>
        /// <param name="range">
        /// the current range in the rich text content editor, the action is taken if 
        /// the content of the range is changed.
        /// </param>
        protected override void Do(C1TextRange range)
        {
            // The template is loaded afresh on every click, and the editor's print panel is
            // replaced before the zoom is reset.
            RichTextBox.PrintPanelTemplate = PlatformIndependent.C1LoadXaml<ItemsPanelTemplate>(PrintPanelTemplate);
            // Zoom is assigned only when it is not already 1, which avoids a needless change
            // notification.
            if (RichTextBox.Zoom != 1)
            {
                RichTextBox.Zoom = 1;
            }

            // reset page view mode to normal if neccesary
            if (RichTextBox.PageViewMode != PageViewMode.Normal)
                RichTextBox.PageViewMode = PageViewMode.Normal;
        }

        #endregion
    }
}
