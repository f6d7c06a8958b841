// Written from its callers (the radial menu, its items, presenters and colour presenter show colour swatches through
// it): this platform's colour item stands in no part; the WPF library's (618_C1WPF) gives its behaviour.
using System;
using System.Globalization;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents an item that acts as color holder in the <see cref="C1RadialMenu"/> control.
    /// </summary>
    public class C1RadialColorItem : C1RadialMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialColorItem"/> class.
        /// </summary>
        public C1RadialColorItem()
        {
            DefaultStyleKey = typeof(C1RadialColorItem);
            UpdateAccentBrush();
        }

        /// <summary>
        /// Identifies the <see cref="Brush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(C1RadialColorItem), new PropertyMetadata(null, (d, e) => ((C1RadialColorItem)d).OnBrushChanged()));

        /// <summary>
        /// Gets or sets the brush of the item.
        /// </summary>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(C1RadialColorItem), new PropertyMetadata(Colors.Transparent, (d, e) => ((C1RadialColorItem)d).OnColorChanged()));

        /// <summary>
        /// Gets or sets the color of the item.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// An item with a brush has content even without sub-items, so that its swatch is shown.
        /// </summary>
        public override bool HasContent
        {
            get { return HasItems || Brush != null; }
        }

        /// <summary>
        /// The index in the presenter that shows the item: the colour presenter while it is visible, else the current one.
        /// </summary>
        public override int Index
        {
            get
            {
                ItemsControl ic = Menu._elementColorPresenter.Opacity > 0 ? (ItemsControl)Menu._elementColorPresenter : Menu._elementCurrentItemPresenter;
                return ic != null ? ic.IndexFromContainer(this) : 0;
            }
        }

        internal override object ToolTipInternal
        {
            // Without a tooltip of its own, the colour's text is shown.
            get { return base.ToolTipInternal ?? Color.ToString(CultureInfo.CurrentUICulture); }
        }

        private void OnBrushChanged()
        {
            // A gradient is represented by its first stop; any other brush gives Transparent.
            Color color = Colors.Transparent;
            if (Brush is SolidColorBrush)
                color = ((SolidColorBrush)Brush).Color;
            else if (Brush is GradientBrush && ((GradientBrush)Brush).GradientStops.Count > 0)
                color = ((GradientBrush)Brush).GradientStops[0].Color;

            Background = Brush;
            // Written only when it differs, so that Brush -> Color -> Brush stops here.
            if (!color.Equals(Color))
                Color = color;
            if (AccentBrush == null)
                UpdateAccentBrush();
        }

        private void OnColorChanged()
        {
            var brush = Brush as SolidColorBrush;
            if (brush == null || !brush.Color.Equals(Color))
                Brush = new SolidColorBrush(Color);
            // The foreground follows the colour's lightness.
            Foreground = new SolidColorBrush((Color.R * 299 + Color.G * 587 + Color.B * 114) / 1000 >= 128 ? Colors.Black : Colors.White);
        }

        private void UpdateAccentBrush()
        {
            if (Brush == null || AccentBrush != null)
                return;
            // The channels' sum picks a tint: dark colours are lifted toward grey, very light ones darkened by 64,
            // the others halved plus 16.
            Color c = Color;
            int sum = c.R + c.G + c.B;
            if (sum < 192)
                AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(c.R / 2 + 128), (byte)(c.G / 2 + 128), (byte)(c.B / 2 + 128)));
            else if (sum < 256)
                AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(c.R * 0.25f + 128), (byte)(c.G * 0.25f + 128), (byte)(c.B * 0.25f + 128)));
            else if (sum > 608)
                AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(c.R - 64), (byte)(c.G - 64), (byte)(c.B - 64)));
            else
                AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(c.R / 2 + 16), (byte)(c.G / 2 + 16), (byte)(c.B / 2 + 16)));
        }

        /// <summary>
        /// Keeps a parent swatch that shows its selection showing the sub-colour just selected.
        /// </summary>
        protected override void OnSelectedIndexChanged(int oldValue)
        {
            base.OnSelectedIndexChanged(oldValue);
            var item = SelectedItem as C1RadialColorItem;
            if (ShowSelectedItem && item != null && item.Brush != null)
            {
                Brush = item.Brush;
                AccentBrush = item.AccentBrush;
            }
        }

        /// <summary>
        /// A sub-colour with no handler or command of its own passes its click to a parent that shows its selection.
        /// </summary>
        protected override void OnClick(SourcedEventArgs e)
        {
            var parent = ParentItem as C1RadialColorItem;
            if (!IsClickSubscribed && Command == null && parent != null && parent.ShowSelectedItem)
                parent.OnClick(e);
            else
                base.OnClick(e);
        }

        /// <summary>
        /// Shows the item's own brushes, or those of the selected sub-colour when <see cref="C1RadialMenuItem.ShowSelectedItem"/> is set.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var shown = this;
            var selected = SelectedItem as C1RadialColorItem;
            if (ShowSelectedItem && selected != null && selected.Brush != null)
                shown = selected;
            Brush = shown.Brush;
            AccentBrush = shown.AccentBrush;
        }
    }
}
