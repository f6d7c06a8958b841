/*
 * A colour swatch item for the radial menu that keeps its Brush and Color properties in step.
 * Setting Brush paints the Background, derives Color from a solid brush or the first gradient
 * stop, and fills AccentBrush from that colour if none is set. Setting Color from outside replaces
 * Brush with a matching solid brush and picks a black or white Foreground. When ShowSelectedItem
 * is on, the item copies the Brush and AccentBrush of its selected child after its template is
 * applied and whenever the selection changes. Clicks on plain children are passed up to such a
 * parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// Represents an item that acts as color holder in the <see cref="C1RadialMenu"/> control.
    /// </summary>
    public class C1RadialColorItem : C1RadialMenuItem
    {
        internal bool _isLoaded;

        #region ** ctor
        static C1RadialColorItem()
        {
            // Points the default style lookup at this type, so the theme style for
            // C1RadialColorItem is used instead of the base item's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialColorItem), new FrameworkPropertyMetadata(typeof(C1RadialColorItem)));    
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialColorItem"/> class.
        /// </summary>
        public C1RadialColorItem()
        {
            SetCustomDefaultValues();
        }

        private void SetCustomDefaultValues()
        {
            // Assigns AccentBrush only when Brush is set and AccentBrush is still empty.
            UpdateAccentBrush();
        }
        #endregion ** ctor

        #region base class override

        private void OnAfterApplyTemplate()
        {
            C1RadialColorItem brushColor = this;
            // When the selected child has a brush, the item displays that child's colours instead
            // of its own. The direct cast means SelectedItem must be a C1RadialColorItem in this
            // case.
            if (ShowSelectedItem && SelectedItem != null && ((C1RadialColorItem)SelectedItem).Brush != null)
            {
                brushColor = SelectedItem as C1RadialColorItem;
            }

            Brush = brushColor.Brush;
            AccentBrush = brushColor.AccentBrush;
        }

        /// <summary>
        /// True while OnBrushChanged writes Color; it stops OnColorChanged from building a new
        /// Brush from that colour. Without it, a gradient brush would be replaced by a solid brush
        /// of its first stop's colour.
        /// </summary>
        private bool _isSyncingColor;

        private void OnBrushChanged(Brush oldValue)
        {
            Color color = Colors.Transparent;
            // Brushes that are neither solid nor gradient, and gradients with no stops, leave the
            // colour Transparent.
            if (Brush is SolidColorBrush)
            {
                color = ((SolidColorBrush)Brush).Color;
            }
            else if (Brush is GradientBrush)
            {
                GradientBrush gradientBrush = Brush as GradientBrush;
                if (gradientBrush.GradientStops.Count > 0)
                {
                    color = gradientBrush.GradientStops[0].Color;
                }
            }

            Background = Brush;

            // A colour taken from Brush is written under _isSyncingColor, so OnColorChanged
            // leaves Brush in place.
            if (!color.Equals(Color))
            {
                _isSyncingColor = true;
                Color = color;
                _isSyncingColor = false;
            }

            // Runs after Color has been synced, because UpdateAccentBrush derives the accent from
            // Color rather than from Brush. An accent that is already set, including one copied
            // from a selected child, is kept.
            if (AccentBrush == null)
            {
                UpdateAccentBrush();
            }
        }

        private void UpdateAccentBrush()
        {
            if (Brush != null && AccentBrush == null)
            {
                Color brushColor = Color;
                // The channel sum, from 0 to 765, picks one of four tints. Very dark colours halve
                // and add 128, so black gives 128,128,128. Sums from 192 to 255 take a quarter of
                // each channel plus 128, so 80,80,80 gives 148. Sums above 608 darken by 64, so
                // white gives 191,191,191. All others halve and add 16, so 128,128,128 gives 80.
                int sum = brushColor.R + brushColor.G + brushColor.B;
                if (sum < 192)
                {
                    AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(brushColor.R / 2 + 128), (byte)(brushColor.G / 2 + 128), (byte)(brushColor.B / 2 + 128)));
                }
                else if (sum < 256)
                {
                    AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(brushColor.R * 0.25f + 128), (byte)(brushColor.G * 0.25f + 128), (byte)(brushColor.B * 0.25f + 128)));
                }
                else if (sum > 608)
                {
                    // A sum above 608 means every channel is at least 99, so subtracting 64 stays
                    // within byte range.
                    AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(brushColor.R - 64), (byte)(brushColor.G - 64), (byte)(brushColor.B - 64)));
                }
                else
                {
                    AccentBrush = new SolidColorBrush(Color.FromArgb(255, (byte)(brushColor.R / 2 + 16), (byte)(brushColor.G / 2 + 16), (byte)(brushColor.B / 2 + 16)));
                }
            }
        }

        private void OnColorChanged(Color oldValue)
        {
            // The Foreground step below uses the 299/587/114 luma weights. For example, pure red
            // scores 76 and gets white text, while yellow scores 225 and gets black.
            SolidColorBrush solidColorBrush = new SolidColorBrush(Color);
            // A color that comes from Brush itself leaves that brush in place.
            if (!_isSyncingColor && !solidColorBrush.Equals(Brush))
            {
                if (Brush != null)
                {
                    solidColorBrush.Freeze();
                }
                // Setting Brush re-enters OnBrushChanged, which derives the same colour from the
                // new solid brush and so does not write Color again.
                Brush = solidColorBrush;
            }

            // predict appropriate foreground color based on the color lightness. 
            Foreground = new SolidColorBrush(((
           Color.R * 299 +
           Color.G * 587 +
           Color.B * 114) / 1000 >= 128) ? Colors.Black : Colors.White);

        }
        #endregion base class override

        #region public

        #region properties
        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(C1RadialColorItem), new PropertyMetadata(OnBrushPropertyChanged));
        /// <summary>
        /// Gets or sets the brush of the item.
        /// </summary>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        private static void OnBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialColorItem item = d as C1RadialColorItem;
            System.Diagnostics.Debug.Assert(item != null);
            Brush oldValue = (Brush)e.OldValue;
            item.OnBrushChanged(oldValue);
        }

        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(C1RadialColorItem), new PropertyMetadata(OnColorPropertyChanged));
        /// <summary>
        /// Gets or sets the color of the item.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialColorItem item = d as C1RadialColorItem;
            System.Diagnostics.Debug.Assert(item != null);
            Color oldValue = (Color)e.OldValue;
            item.OnColorChanged(oldValue);
        }

        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1RadialColorItem), new PropertyMetadata(Visibility.Visible));
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1RadialColorItem), new PropertyMetadata(Visibility.Visible));
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        public override bool HasContent
        {
            // The item counts as having content when it has child items or a brush to show.
            get { return (HasItems || Brush != null); }
        }

        public override int Index
        {
            get
            {
                // Looks up this item's position in whichever presenter is showing, judged by
                // opacity above zero, and returns 0 when there is no presenter.
                ItemsControl ic = (Menu._elementColorPresenter.Opacity > 0) ? Menu._elementColorPresenter : Menu._elementCurrentItemPresenter as ItemsControl;
                if (ic != null)
                {
                    return ic.ItemContainerGenerator.IndexFromContainer(this);
                }

                return 0;
            }
        }

        internal override object ToolTipInternal
        {
            get
            {
                object tooltip = base.ToolTipInternal;
                if (tooltip == null)
                {
                    // Without an explicit tooltip, the colour's text form is shown, such as
                    // #FFFF0000 for opaque red.
                    tooltip = Color.ToString(CultureInfo.CurrentUICulture);
                }

                return tooltip;
            }
        }
        #endregion properties

        #region methods

        protected override void OnSelectedIndexChanged(int oldValue)
        {
            base.OnSelectedIndexChanged(oldValue);

            // Copies the newly selected child's colours onto this item when it shows its selection
            // and that child has a brush.
            if (ShowSelectedItem && SelectedItem != null && ((C1RadialColorItem)SelectedItem).Brush != null)
            {
                C1RadialColorItem item = SelectedItem as C1RadialColorItem;
                Brush = item.Brush;
                AccentBrush = item.AccentBrush;
            }
        }

        protected override void OnClick(SourcedEventArgs e)
        {
            // A child with no Click subscriber and no Command, under a parent that shows its
            // selection, passes the event to the parent's OnClick instead of handling it itself.
            if (!IsClickSubscribed && Command == null && ParentItem is C1RadialColorItem && ((C1RadialColorItem)ParentItem).ShowSelectedItem)
            {
                ((C1RadialColorItem)ParentItem).OnClick(e);
            }
            else
            {
                base.OnClick(e);
            }
        }

        #endregion methods

        #endregion public

        #region ** fields

        internal bool _templateLoadedProperly = false;

  #endregion ** fields

  public override void OnApplyTemplate()
        {
            string message = String.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
              
            if (!string.IsNullOrEmpty(message))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;
                if (this.Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialColorItem.\nDetails: {0}", message));
                }
            }
            else
            {
                // With no message recorded, the template counts as loaded, and the displayed
                // colours are then chosen through OnAfterApplyTemplate.
                _templateLoadedProperly = true;
                OnAfterApplyTemplate();
            }
        }
    }
}
