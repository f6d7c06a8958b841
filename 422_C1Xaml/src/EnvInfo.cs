// The environment facts the viewer asks about (the suite's EnvInfo, in no part): written from its callers in
// C1FlexViewer.cs, C1FlexViewerPane.TemplateCommandsAndDocumentSource.cs, SearchToolBar.cs and Views/ExportView.xaml.cs, over the Windows runtime's
// own answers.
using Windows.ApplicationModel;
using Windows.Graphics.Printing;
using Windows.System.Profile;

namespace C1.Xaml
{
    internal static class EnvInfo
    {
        /// <summary>True in a XAML designer: the controls skip their run-time setup and template checks.</summary>
        internal static bool IsDesignMode
        {
            get { return DesignMode.DesignModeEnabled; }
        }

        /// <summary>True on a phone (the Windows.Mobile device family): the export view offers no preview.</summary>
        internal static bool IsPhoneDevice
        {
            get { return AnalyticsInfo.VersionInfo.DeviceFamily == "Windows.Mobile"; }
        }

        /// <summary>True when the device can print (the print manager is supported): the pane then prints itself.</summary>
        internal static bool IsDevicePrintingSupportedWinRT
        {
            get { return PrintManager.IsSupported(); }
        }
    }
}
