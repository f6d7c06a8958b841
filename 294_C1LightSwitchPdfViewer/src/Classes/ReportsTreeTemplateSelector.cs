/*
 * Picks the tree item template from the selector's own Resources: report items get
 * "ReportItemTemplate" and folder items get "FolderItemTemplate". Any other data, whether a
 * ReportItem of another type or a non-ReportItem, gets null.
 */
namespace C1.LightSwitch.PdfViewer.Classes
{
    using System.Windows;
    using System.Windows.Controls;
    using C1.LightSwitch.PdfViewer.ReportingService;
    using C1.Silverlight;

    public class ReportsTreeTemplateSelector : C1DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ReportItem node = item as ReportItem;
            if (node == null)
            {
                return null;
            }
            switch (node.ItemType)
            {
                case ItemTypeEnum.Report:
                    return Resources["ReportItemTemplate"] as DataTemplate;

                case ItemTypeEnum.Folder:
                    return Resources["FolderItemTemplate"] as DataTemplate;
            }
            return null;
        }
    }
}
