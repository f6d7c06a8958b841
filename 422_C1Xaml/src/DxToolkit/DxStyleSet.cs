// Written for the build from its callers (no part holds it): the toolkit's style set, DxStyleSet, which a host owns.
// Its styles (DxStyle) attach to it once and report their changes to it (NotifyChanged); the set raises Changed with
// the action, on which the host lays its trees out again or redraws them. It releases its styles' cached fonts,
// brushes, bitmaps and effects when the host discards its device-independent or device resources.
using System;
using System.Collections.Generic;

namespace C1.Xaml.DxToolkit
{
    internal class DxStyleSet
    {
        private readonly DxHost _host;
        private readonly List<DxStyle> _styles = new List<DxStyle>();

        internal DxStyleSet(DxHost host)
        {
            _host = host;
        }

        internal DxHost Host => _host;

        public event EventHandler<DxStyleSetChangedEventArgs> Changed;

        /// <summary>Attaches a style to this set; a style attached to another set stays there.</summary>
        internal void Add(DxStyle style)
        {
            style.StyleSet = this;
            if (style.StyleSet == this && !_styles.Contains(style))
                _styles.Add(style);
        }

        internal void NotifyChanged(DxStyleChangeAction action)
        {
            Changed?.Invoke(this, new DxStyleSetChangedEventArgs(action));
        }

        internal void DiscardDeviceIndependentResources()
        {
            foreach (var style in _styles)
                style.DiscardDeviceIndependentResources();
        }

        internal void DiscardDeviceResources()
        {
            foreach (var style in _styles)
                style.DiscardDeviceResources();
        }
    }
}
