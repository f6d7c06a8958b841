using System;
using System.ComponentModel;
using Windows.UI.Xaml;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Provides data for the <see cref="GaldaZoPanelPresenter" /> GeneratingInput event.
    /// </summary>
    public class GeneratingInputEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the <see cref="Type" /> of the property.
        /// </summary>
        /// <value>The <see cref="Type" /> of the property.</value>
        public Type PropertyType { get; set; }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets the editor of the property.
        /// </summary>
        /// <value>The editor of the property.</value>
        public UIElement Editor { get; set; }
    }

}
