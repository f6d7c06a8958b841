using System;
using Windows.Foundation;
using Windows.Phone.UI.Input;
using Windows.UI.Xaml;
using System.ComponentModel;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using Windows.UI.Xaml.Controls;
using C1.Util;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Styles applying to the grid cells.
    /// </summary>
    public class SellaRex : INotifyPropertyChanged
    {
        /// <summary>
        /// Every setting is nullable or a reference; null means not set, and Apply then leaves the
        /// matching value on the target unchanged.
        /// </summary>
        FontFamily _ff;
        FontWeight? _fw;
        FontStyle? _fs;
        double? _fsz;
        Brush _bkg, _fg, _bdr;
        bool? _tw;
        VerticalAlignment? _va;
        HorizontalAlignment? _ha;
        Thickness? _bdrThickness;
        CornerRadius? _bdrRadius;
        TextTrimming? _tt;
        object _tag;

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _ff; }
            set
            {
                if (value != _ff)
                {
                    _ff = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the font weight.
        /// </summary>
        public FontWeight? FontWeight
        {
            get { return _fw; }
            set
            {
                // The first test catches a change to or from null, so Weight is read only when
                // both sides hold a value; two weights with the same Weight count as equal.
                if ((_fw == null) != (value == null) ||
                    (value != null && value.Value.Weight != _fw.Value.Weight))
                {
                    _fw = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        public FontStyle? FontStyle
        {
            get { return _fs; }
            set
            {
                if (value != _fs)
                {
                    _fs = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        public double? FontSize
        {
            get { return _fsz; }
            set
            {
                if (value != _fsz)
                {
                    _fsz = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the text wraps inside a cell.
        /// </summary>
        public bool? TextWrapping
        {
            get { return _tw; }
            set
            {
                if (value != _tw)
                {
                    _tw = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets how to trim the text that doesn't fit into the cell.
        /// </summary>
        public TextTrimming? TextTrimming
        {
            get { return _tt; }
            set
            {
                if (value != _tt)
                {
                    _tt = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Brush Background
        {
            get { return _bkg; }
            set
            {
                // Brushes are compared by reference, so assigning a new brush with the same colour
                // still raises PropertyChanged.
                if (value != _bkg)
                {
                    _bkg = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        public Brush Foreground
        {
            get { return _fg; }
            set
            {
                if (value != _fg)
                {
                    _fg = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        public HorizontalAlignment? HorizontalAlignment
        {
            get { return _ha; }
            set
            {
                if (_ha != value)
                {
                    _ha = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        public VerticalAlignment? VerticalAlignment
        {
            get { return _va; }
            set
            {
                if (_va != value)
                {
                    _va = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        public Brush BorderBrush
        {
            get { return _bdr; }
            set
            {
                if (value != _bdr)
                {
                    _bdr = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        public Thickness? BorderThickness
        {
            get { return _bdrThickness; }
            set
            {
                if (_bdrThickness != value)
                {
                    _bdrThickness = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the border corner radius.
        /// </summary>
        public CornerRadius? CornerRadius
        {
            get { return _bdrRadius; }
            set
            {
                if (_bdrRadius != value)
                {
                    _bdrRadius = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an arbitrary object associated with this style.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set
            {
                // Reference test: an equal boxed value held in a different instance still counts
                // as a change.
                if (value != _tag)
                {
                    _tag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public SellaRex Clone()
        {
            // Shallow copy: brushes, FontFamily and Tag are shared with the source, and the copied
            // event field means the source's PropertyChanged subscribers also hear changes made to
            // the clone.
            return (SellaRex)MemberwiseClone();
        }

        /// <summary>
        /// Event raised when the value of any property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(this, e);
        }
        /// <summary>
        /// Invokes the <see cref="OnPropertyChanged(PropertyChangedEventArgs)"/> method without a property name,
        /// signaling that the style has changed.
        /// </summary>
        void OnPropertyChanged()
        {
            // A null property name tells listeners the whole style may have changed, so they
            // cannot filter by name.
            OnPropertyChanged(new PropertyChangedEventArgs(null));
        }
        /// <summary>
        /// Applies the style to the given border and its content.
        /// </summary>
        /// <param name="bdr">The cell border.</param>
        /// <param name="selState">Selection state.</param>
        [Obsolete("Please use Apply(Border) instead.", false)]
        public virtual void Apply(Border bdr, SelectedState selState)
        {
            // The selection state is ignored; the result is the same as Apply(bdr).
            Apply(bdr);
        }

        /// <summary>
        /// Applies the style to the given border and its content.
        /// </summary>
        /// <param name="bdr">The cell border.</param>
        public virtual void Apply(Border bdr)
        {
            // Apply style parameters
            if (this.Background != null)
                bdr.Background = this.Background;
            // Unset values are skipped rather than reset, so values written by an earlier Apply
            // stay until another style overwrites them.
            if (this.BorderBrush != null)
                bdr.BorderBrush = this.BorderBrush;
            if (this.BorderThickness != null)
                bdr.BorderThickness = this.BorderThickness.Value;
            if (this.CornerRadius != null)
                bdr.CornerRadius = this.CornerRadius.Value;
            // Alignment goes only to the direct child; text elements further down get it below as
            // text alignment.
            if (bdr.Child is FrameworkElement)
            {
                if (this.VerticalAlignment != null)
                    ((FrameworkElement)bdr.Child).VerticalAlignment = this.VerticalAlignment.Value;
                if (this.HorizontalAlignment != null)
                    ((FrameworkElement)bdr.Child).HorizontalAlignment = this.HorizontalAlignment.Value;
            }
            // Font and colour settings reach every element GetChildrenOfType returns, so a cell
            // holding several controls styles them all.
            foreach (var fe in bdr.GetChildrenOfType<FrameworkElement>())
            {
                // Control
                var ctrl = fe as Control;
                if (ctrl != null)
                {
                    if (this.Foreground != null)
                        ctrl.Foreground = this.Foreground;
                    if (this.FontFamily != null)
                        ctrl.FontFamily = this.FontFamily;
                    if (this.FontSize != null)
                        ctrl.FontSize = this.FontSize.Value;
                    if (this.FontWeight != null)
                        ctrl.FontWeight = this.FontWeight.Value;
                    if (this.FontStyle != null)
                        ctrl.FontStyle = this.FontStyle.Value;

                    // TextBox
                    var tb = fe as TextBox;
                    if (tb != null)
                    {
                        // Among controls only TextBox gets wrapping and text alignment;
                        // TextTrimming is never applied to a control.
                        if (this.TextWrapping != null)
                            tb.TextWrapping = GetTextWrapping(this.TextWrapping.Value);
                        if (this.HorizontalAlignment != null)
                            tb.TextAlignment = GetTextAlignment(this.HorizontalAlignment.Value);
                    }
                    continue; // skip TextBlock processing
                }

                // TextBlock
                var txt = fe as TextBlock;
                if (txt != null)
                {
                    if (this.Foreground != null)
                        txt.Foreground = this.Foreground;
                    if (this.FontFamily != null)
                        txt.FontFamily = this.FontFamily;
                    if (this.FontSize != null)
                        txt.FontSize = this.FontSize.Value;
                    if (this.FontWeight != null)
                        txt.FontWeight = this.FontWeight.Value;
                    if (this.FontStyle != null)
                        txt.FontStyle = this.FontStyle.Value;
                    if (this.TextWrapping != null)
                        txt.TextWrapping = GetTextWrapping(this.TextWrapping.Value);
                    // Horizontal alignment doubles as text alignment, so Stretch and Left both
                    // left-align the text.
                    if (this.HorizontalAlignment != null)
                        txt.TextAlignment = GetTextAlignment(this.HorizontalAlignment.Value);
                    if (this.TextTrimming != null)
                        txt.TextTrimming = this.TextTrimming.Value;
                }
            }
        }

        static TextAlignment GetTextAlignment(HorizontalAlignment ha)
        {
            switch (ha)
            {
                case HorizontalAlignment.Center: return TextAlignment.Center;
                case HorizontalAlignment.Right: return TextAlignment.Right;
                // Left, Stretch and any other value map to Left.
                default: return TextAlignment.Left;
            }
        }

        static TextWrapping GetTextWrapping(bool wrap)
        {
            // True maps to Wrap and false to NoWrap; WrapWholeWords is never produced.
            return wrap ? Windows.UI.Xaml.TextWrapping.Wrap : Windows.UI.Xaml.TextWrapping.NoWrap;
        }
    }
}
