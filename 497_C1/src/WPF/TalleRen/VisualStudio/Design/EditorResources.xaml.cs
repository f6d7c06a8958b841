using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using C1.WPF.TalleRen.Design;
using C1.WPF.Design;

namespace C1.WPF.TalleRen.VisualStudio.Design
{
    /// <summary>
    /// Resource dictionary.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class EditorResources : ResourceDictionary
    {
        /// <summary>
        /// Initializes an instance of the <see cref="EditorResources"/> class. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public EditorResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the localized caption of a label when it is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LabelLoaded(object sender, RoutedEventArgs e)
        {
            var label = sender as Label;
            if (label != null)
            {
                // Label names come from the resource template; a name not listed keeps its markup
                // content.
                switch (label.Name)
                {
                    case "lblEditReport":
                        label.Content = DesignStrings.EditReport;
                        break;
                    case "lblFileName":
                        label.Content = DesignStrings.FileName;
                        break;
                    case "lblReportName":
                        label.Content = DesignStrings.ReportName;
                        break;
                    case "lblShowAboutBox":
                        label.Content = DesignStrings.About;
                        break;
                }
            }
        }

        /// <summary>
        /// Occurs when button "select" clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            var fileName = VisualStudioDesignerHelper.SelectFileName();
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // get the datatemplate for the category
            if (this["TalleRenCategoryEditorTemplate"] is DataTemplate)
            {
                // Looks up the text box beside the button in the same template panel; the button's
                // parent must contain it.
                var textBox = ((FrameworkElement)((Button)sender).Parent).FindName("txtFileName") as TextBox;
                textBox.SetValue(TextBox.TextProperty, fileName);
                // Setting the text directly does not push it to the bound property, so the binding
                // source is updated explicitly.
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        /// <summary>
        /// Occurs when click "About..." label.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox(object sender, MouseButtonEventArgs e)
        {
            // get the datatemplate for the category
            if (this["TalleRenCategoryEditorTemplate"] is DataTemplate)
            {
                // The template is expected to put the viewer in the label's Tag.
                var viewer = ((Label)sender).Tag as BeldaTorViewer;
                if (viewer != null)
                {
                    viewer.ShowAboutBox();
                }
            }

            // Marked handled so the click does not also reach the property grid.
            e.Handled = true;
        }

        /// <summary>
        /// Occurs when click "Edit Report..." label.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LaunchEditor(object sender, MouseButtonEventArgs e)
        {
            // get the datatemplate for the category
            if (this["TalleRenCategoryEditorTemplate"] is DataTemplate)
            {
                var viewer = ((Label)sender).Tag as BeldaTorViewer;
                if (viewer != null)
                {
                    var helper = new VisualStudioDesignerHelper(viewer);
                    helper.LaunchEditor();
                }
            }
            e.Handled = true;
        }

    }
}
