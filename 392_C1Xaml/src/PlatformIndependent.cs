// Joined from the WPF copy (185_C1, C1.WPF.PlatformIndependent): the members this assembly calls, on UWP's design
// mode, dispatcher, focus manager, window and device family; C1LoadXaml (over UWP's XamlReader) for the rich text box.
using System;
using Windows.ApplicationModel;
using Windows.System.Profile;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class PlatformIndependent
    {
        /// <summary>
        /// Whether the element's topmost ancestor is the window's content, i.e. the element is shown.
        /// </summary>
        internal static bool IsInVisualTree(this FrameworkElement elem)
        {
            var current = elem;
            FrameworkElement next;
            // Climbs the logical parent first, then the visual parent, and stops at the first ancestor that is not a
            // FrameworkElement.
            while ((next = (current.Parent ?? VisualTreeHelper.GetParent(current)) as FrameworkElement) != null)
            {
                current = next;
            }
            return current == UIElementEx.GetMainWindow();
        }

        /// <summary>
        /// Runs the action later on the element's dispatcher, after pending input and rendering work.
        /// </summary>
        internal static void C1BeginInvoke(this FrameworkElement elem, Action action)
        {
            var _ = elem.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => action());
        }

        /// <summary>
        /// Gets the focused element (UWP has one focus scope a window); the element only says that one is asked for.
        /// </summary>
        internal static FrameworkElement C1GetLogicalFocusedElement(this FrameworkElement relativeToElement)
        {
            if (relativeToElement == null) { return null; }
            return FocusManager.GetFocusedElement() as FrameworkElement;
        }

        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return DesignMode.DesignModeEnabled;
        }

        /// <summary>
        /// Whether the program runs on a phone (the "Windows.Mobile" device family). Where the device family can't be
        /// read (no Windows runtime), it is no phone, as GetMainWindow gives null where the window can't be read.
        /// </summary>
        internal static bool IsWindowsPhoneDevice
        {
            get
            {
                try
                {
                    return AnalyticsInfo.VersionInfo.DeviceFamily == "Windows.Mobile";
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>Loads a piece of XAML (a template) as an object of type <typeparamref name="T"/>.</summary>
        internal static T C1LoadXaml<T>(string strXaml) where T : class
        {
            return XamlReader.Load(strXaml) as T;
        }
    }
}
