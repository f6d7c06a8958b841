using C1.WPF.Core;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Input;
using C1.CodeGeneration;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents a <see cref="C1.WPF.Menu.C1RadialMenuItem"/> used to select a color within <see cref="C1.WPF.Menu.C1RadialColorPresenter"/> control.
    /// </summary>
    /// <seealso cref="C1.WPF.Menu.C1RadialMenuItem"/>
    [C1Control]
    public class C1RadialColorItem : C1RadialMenuItem, System.ComponentModel.IComponent, IDisposable
    { 
        /// <summary>
        /// Identifies the <see cref="Brush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BrushProperty =
            DependencyPropertyEx.Register<C1RadialColorItem, Brush>("Brush", null, null, (c, o, n) => { c.OnBrushChanged(); });

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyPropertyEx.Register<C1RadialColorItem, System.Windows.Media.Color>("Color", new System.Windows.Media.Color(), null, (c, o, n) => { c.OnColorChanged(); });

        static C1RadialColorItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialColorItem), new FrameworkPropertyMetadata(typeof(C1RadialColorItem)));
        }

        //-----------------------------------------------------------------------------------------------------------

        private void UpdateAccentBrush()
        {
            // Runs only with a brush and no accent yet, so an AccentBrush that is set explicitly
            // or copied from a child is never overwritten.
            if (Brush != null && AccentBrush == null)
            {
                var color = Color;
                // The channel sum, 0 to 765, picks the band: dark colors are lightened and light
                // ones darkened. Alpha is always 255.
                var refSum = color.R + color.G + color.B;
                // Below 192, each channel becomes channel/2 + 128, so (60,60,60) gives
                // (158,158,158). Below 256, it becomes channel/4 + 128. Above 608, it becomes
                // channel - 64, which cannot wrap because such a sum forces every channel to at
                // least 99. Otherwise it becomes channel/2 + 16, so (200,100,50) gives
                // (116,66,41).
                if (refSum < 192)
                    AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(color.R / 2 + 128), (byte)(color.G / 2 + 128), (byte)(color.B / 2 + 128)));
                else if (refSum < 256)
                    AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)((color.R * 0.25) + 128), (byte)((color.G * 0.25) + 128), (byte)((color.B * 0.25) + 128)));
                else if (refSum > 512 + 96)
                    AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(color.R - 64), (byte)(color.G - 64), (byte)(color.B - 64)));
                else
                    AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(color.R / 2 + 16), (byte)(color.G / 2 + 16), (byte)(color.B / 2 + 16)));
            }
        }

        //------------------------------------------------------------------------------------------------------------

        /// <inheritdoc/>
        public override bool HasContent
        {
            // An item counts as having content when it has sub-items or a brush.
            get { return HasItems || Brush != null; }
        }

        /// <inheritdoc/>
        public override int Index
        {
            get
            {
                var p = Menu.CurrentPresenter;
                // Returns 0 with no current presenter. WPF's IndexFromContainer gives -1 when this
                // item is not one of that presenter's containers.
                return p != null ? p.ItemContainerGenerator.IndexFromContainer(this) : 0;
            }
        }

        /// <inheritdoc/>
        internal override object ToolTipInternal
        {
            get
            {
                // Falls back to the color's text, e.g. #FFFF0000 for opaque red.
                return base.ToolTipInternal ?? Color.ToString(CultureInfo.CurrentUICulture);
            }
        }

        /// <inheritdoc/>
        protected override void OnSelectedIndexChangedInternal(int oldValue)
        {
            base.OnSelectedIndexChangedInternal(oldValue);
            // When showing the selected item, this item takes the chosen child's brush and accent.
            // A child with no brush leaves this item unchanged.
            if (ShowSelectedItem && SelectedItem != null && ((C1RadialColorItem)SelectedItem).Brush != null)
            {
                var sim = SelectedItem as C1RadialColorItem;
                Brush = sim.Brush;
                AccentBrush = sim.AccentBrush;
            }
        }

        /// <inheritdoc/>
        protected override void OnClick(SourcedEventArgs e)
        {
            // With no Click handler and no Command, a child of a parent that shows its selected
            // item hands the click to that parent.
            if (!IsClickSubscribed && Command == null && ParentItem is C1RadialColorItem && ((C1RadialColorItem)ParentItem).ShowSelectedItem)
                ((C1RadialColorItem)ParentItem).OnClick(e);
            else
                base.OnClick(e);
        }

        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialColorItem"/> class.
        /// </summary>
        public C1RadialColorItem()
        {
            // Each item holds its own theme, which Dispose releases.
            Theme = ThemeEx.ForContext(this);

            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RadialColorItem), this);

            InitializeModel();
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
            InitializeUI();
        }

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the <see cref="T:System.ComponentModel.IComponent"/>.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the <see cref="T:System.ComponentModel.IComponent"/> is disposed by a call to the <see cref="M:System.ComponentModel.IComponent.Dispose"/> method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
                IsUIInitialized = false;

            // Theme is nulled so a repeated Dispose does not dispose it twice.
            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            UpdateAccentBrush();
        }

        private void InitializeUI()
        {
            var source = this;
            // When source stays this item, the assignments write back the same values and raise no
            // change. They only matter when a selected child supplies the brushes.
            if (ShowSelectedItem && SelectedItem != null && ((C1RadialColorItem)SelectedItem).Brush != null)
            {
                source = SelectedItem as C1RadialColorItem;
            }

            Brush = source.Brush;
            AccentBrush = source.AccentBrush;
        }

        /// <summary>
        /// Gets or sets the brush of the item.
        /// </summary>
        public Brush Brush 
        {
            get
            {
                return (Brush)GetValue(BrushProperty);
            }
            set
            {
                SetValue(BrushProperty, value);
            }
        }

        private bool _isSyncingColor;

        private void OnBrushChanged()
        {
            // Stays transparent for a null brush, a brush that is neither solid nor gradient, or a
            // gradient with no stops.
            var color = System.Windows.Media.Colors.Transparent;
            if (Brush is System.Windows.Media.SolidColorBrush)
                color = ((System.Windows.Media.SolidColorBrush)Brush).Color;
            else if (Brush is System.Windows.Media.GradientBrush)
            {
                var gb = Brush as System.Windows.Media.GradientBrush;
                if (gb.GradientStops.Count > 0)
                {
                    // Takes the first stop in collection order, which is not necessarily the
                    // lowest offset.
                    color = gb.GradientStops[0].Color;
                }
            }

            Background = Brush;

            // A color taken from Brush is written under _isSyncingColor, so OnColorChanged
            // leaves Brush in place.
            if (!color.Equals(this.Color))
            {
                _isSyncingColor = true;
                Color = color;
                _isSyncingColor = false;
            }

            if (AccentBrush == null)
                UpdateAccentBrush();
        }

        /// <summary>
        /// Gets or sets the color for item in <see cref="C1.WPF.Menu.C1RadialColorPresenter"/>.
        /// </summary>
        public System.Windows.Media.Color Color
        {
            get
            {
                return (System.Windows.Media.Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }


        private void OnColorChanged()
        {
            var brush = new System.Windows.Media.SolidColorBrush(Color);
            // Brushes compare by reference, so a freshly made brush never equals the current one,
            // and Brush is replaced on every color change that does not come from Brush itself.
            if (!_isSyncingColor && !brush.Equals(Brush))
            {
                if (Brush != null)
                    brush.Freeze();
                Brush = brush;
            }
            // Integer luma from 0 to 255: pure red gives 76 and white text, while yellow gives 225
            // and black text.
            Foreground = new System.Windows.Media.SolidColorBrush((Color.R * 299 + Color.G * 587 + Color.B * 114) / 1000 >= 128 ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White);
        }
    }
}
