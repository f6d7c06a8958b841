using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using C1.Silverlight;
using Microsoft.LightSwitch.Details.Client;
using Microsoft.LightSwitch.Runtime.Shell.Resources;

namespace C1.LightSwitch.Olap.Presentation.Controls
{
    /// <summary>
    /// Represents a Silverlight control that displays a window with a progress bar when an <see cref="IScreenCollectionProperty"/> is paging.
    /// </summary>
    public static class ProgressWindow
    {
        /// <summary>
        /// Created lazily by Show; before any Show, FindWindow treats the missing
        /// dictionary as empty.
        /// </summary>
        static Dictionary<IScreenCollectionProperty, C1Window> _progress;

        static C1Window FindWindow(IScreenCollectionProperty property)
        {
            if (_progress == null) return null;
            foreach (var p in _progress.Keys)
            {
                // Looks the key up with Equals on each entry rather than by hash lookup, so
                // matching relies only on Equals.
                if (p.Equals(property))
                    return _progress[p];
            }
            return null;
        }

        /// <summary>
        /// Shows the progress window for a <see cref="IScreenCollectionProperty"/>.
        /// </summary>
        /// <param name="property">The <see cref="IScreenCollectionProperty"/> providing data.</param>
        public static void Show(IScreenCollectionProperty property)
        {
            if (_progress == null) _progress = new Dictionary<IScreenCollectionProperty, C1Window>();
            // At most one window per property; a repeated Show while loading is already shown does
            // nothing.
            if (FindWindow(property) == null)
            {
                var bar = new ProgressBar()
                {
                    Width = 300,
                    Height = 30,
                    Margin = new Thickness(12),
                    Minimum = 1,
                    Value = 1,
                    IsIndeterminate = !property.Loader.SupportsPaging
                };
                var pr = new C1Window
                {
                    Header = Resources.BusyDialog_WaitMessage,
                    Content = bar,
                    ShowCloseButton = false,
                    ShowMaximizeButton = false,
                    ShowMinimizeButton = false,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                _progress.Add(property, pr);
                pr.CenterOnScreen();
                pr.Show();
            }
        }

        /// <summary>
        /// Updates the progress window for a <see cref="IScreenCollectionProperty"/>.
        /// </summary>
        /// <param name="property">The <see cref="IScreenCollectionProperty"/> providing data.</param>
        public static void Update(IScreenCollectionProperty property)
        {
            var window = FindWindow(property);
            if (window != null)
            {
                var bar = (ProgressBar)window.Content;
                if (!bar.IsIndeterminate)
                {
                    // Maximum is refreshed on every update because the page count can become known
                    // or change while loading.
                    bar.Maximum = property.PageCount;
                    bar.Value = bar.Value + 1;
                }
            }
        }

        /// <summary>
        /// Closes the progress window for a <see cref="IScreenCollectionProperty"/>.
        /// </summary>
        /// <param name="property">The <see cref="IScreenCollectionProperty"/> providing data.</param>
        public static void Close(IScreenCollectionProperty property)
        {
            var window = FindWindow(property);
            if (window != null) {
                window.Close();
                // Removing the entry lets a later Show for the same property open a fresh window.
                _progress.Remove(property);
            }
        }
    }
}
