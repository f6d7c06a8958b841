// Written from its callers (C1Gauge of 449_C1XamlGauge, the decorators, their collection and repeater manager): no
// part holds the gauge's drawing context.
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Tells the decorators that the gauge's layout (range, angles, size) changed.
    /// </summary>
    public class GaugeLayoutChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// What a gauge shares with its decorators while they draw: the gauge, its design and actual sizes, the layer the
    /// decorators' elements go to, and data a decorator keeps per gauge.
    /// </summary>
    public class GaugeDrawingContext
    {
        readonly Dictionary<object, object> _customData = new Dictionary<object, object>();

        /// <summary>Gets the gauge that draws.</summary>
        public C1Gauge Gauge { get; internal set; }

        /// <summary>Gets or sets the size the gauge's template is designed for.</summary>
        public Size DesignSize { get; set; }

        /// <summary>Gets or sets the size the gauge is shown at.</summary>
        public Size ActualSize { get; set; }

        /// <summary>Raised when the gauge's layout changed.</summary>
        public event EventHandler<GaugeLayoutChangedEventArgs> LayoutChanged;

        /// <summary>Raises <see cref="LayoutChanged"/>.</summary>
        internal void OnLayoutChanged()
        {
            var handler = LayoutChanged;
            if (handler != null)
            {
                handler(this, new GaugeLayoutChangedEventArgs());
            }
        }

        /// <summary>Adds an element to the canvas of the decorator its Tag names, else to the decorators layer.</summary>
        public void AddElement(UIElement element)
        {
            var panel = GetPanel(element);
            if (panel != null && !panel.Children.Contains(element))
            {
                panel.Children.Add(element);
            }
        }

        /// <summary>Removes an element added by <see cref="AddElement"/>.</summary>
        public void RemoveElement(UIElement element)
        {
            var parent = VisualTreeHelperParent(element);
            if (parent != null)
            {
                parent.Children.Remove(element);
            }
        }

        /// <summary>Gets whether data is kept under a key.</summary>
        public bool ContainsCustomData(object key)
        {
            return _customData.ContainsKey(key);
        }

        /// <summary>Keeps data under a key.</summary>
        public void AddCustomData<T>(object key, T data)
        {
            _customData[key] = data;
        }

        /// <summary>Gets the data kept under a key.</summary>
        public T GetCustomData<T>(object key)
        {
            object data;
            return _customData.TryGetValue(key, out data) ? (T)data : default(T);
        }

        /// <summary>Puts the decorators' canvases in the decorators layer, in the decorators' order.</summary>
        internal void FixDecoratorPanels()
        {
            var layer = Gauge == null ? null : Gauge._elementDecoratorsLayer;
            if (layer == null)
            {
                return;
            }
            int index = 0;
            foreach (var dec in Gauge.Decorators)
            {
                var canvas = dec.Canvas;
                int at = layer.Children.IndexOf(canvas);
                if (at != index)
                {
                    if (at > -1)
                    {
                        layer.Children.RemoveAt(at);
                    }
                    else
                    {
                        var old = canvas.Parent as Panel;
                        if (old != null)
                        {
                            old.Children.Remove(canvas);
                        }
                    }
                    layer.Children.Insert(index, canvas);
                }
                index++;
            }
        }

        /// <summary>
        /// A new template was applied: the decorators' canvases, with what they drew, move to the new decorators
        /// layer, and the decorators lay themselves out again.
        /// </summary>
        internal void Reset()
        {
            FixDecoratorPanels();
            OnLayoutChanged();
        }

        Panel GetPanel(UIElement element)
        {
            var fe = element as FrameworkElement;
            var dec = fe == null ? null : fe.Tag as C1GaugeDecorator;
            if (dec != null)
            {
                return dec.Canvas;
            }
            return Gauge == null ? null : Gauge._elementDecoratorsLayer;
        }

        static Panel VisualTreeHelperParent(UIElement element)
        {
            var fe = element as FrameworkElement;
            return fe == null ? null : fe.Parent as Panel;
        }
    }
}
