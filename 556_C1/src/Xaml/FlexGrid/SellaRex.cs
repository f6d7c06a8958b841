using System;
using System.ComponentModel;
using System.Reflection;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml.Media;
using C1.Xaml.FlexGrid;
using C1.Util;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Defines style properties for cells in a <see cref="BrateTra"/>.
    /// </summary>
    public class SellaRex : INotifyPropertyChanged
    {
        //------------------------------------------------------------
        #region ** fields


        private FontFamily _ff;
        /// <summary>
        /// A null in any nullable field means "not set", and Apply then leaves the target element's
        /// own value unchanged.
        /// </summary>
        private FontWeight? _fw;
        private FontStyle? _fs;
        private double? _fsz;
        private Brush _bkg;
        private Brush _fg;
        private Brush _bdr;
        private bool? _tw;
        private VerticalAlignment? _va;
        private HorizontalAlignment? _ha;
        private Thickness? _bdrThickness;
        private CornerRadius? _bdrRadius;
        private TextTrimming? _tt;
        private object _tag;
        
        #endregion

        #region ** public properties

        /// <summary>
        /// Gets or sets the font family of the content in cells.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _ff; }
            set
            {
                // Brush, FontFamily and Tag compare by reference, so assigning a new but identical
                // instance still raises PropertyChanged.
                if (value != _ff)
                {
                    _ff = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font weight of the content in cells.
        /// </summary>
        public FontWeight? FontWeight
        {
            get { return _fw; }
            set
            {
                // FontWeight is compared by its numeric Weight. When both values are null, the
                // first test is false and the second short-circuits, so no event fires and .Value
                // is never read on a null.
                if (value.HasValue != _fw.HasValue || value.HasValue && value.Value.Weight != _fw.Value.Weight)
                {
                    _fw = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font style (normal or italic) of the content in cells.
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
        /// Gets or sets the size of the content in cells.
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
        /// Gets or sets a value indicating whether to wrap text in cells.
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
        /// Gets or sets a value indicating an algorithm for trimming glyph runs that are too wide 
        /// for a text line to display.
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
        /// Gets or sets a <see cref="Brush"/> to use in cell backgrounds.
        /// </summary>
        public Brush Background
        {
            get { return _bkg; }
            set
            {
                if (value != _bkg)
                {
                    _bkg = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> to use in text foreground.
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
        /// Gets or sets a <see cref="Windows.UI.Xaml.HorizontalAlignment"/> to use in the cell content.
        /// </summary>
        public HorizontalAlignment? HorizontalAlignment
        {
            get { return _ha; }
            set
            {
                if (value != _ha)
                {
                    _ha = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Windows.UI.Xaml.VerticalAlignment"/> to use in the cell content.
        /// </summary>
        public VerticalAlignment? VerticalAlignment
        {
            get { return _va; }
            set
            {
                if (value != _va)
                {
                    _va = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> to use in the cell border.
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
        /// Gets or sets a <see cref="Thickness"/> to use in the cell borders.
        /// </summary>
        public Thickness? BorderThickness
        {
            get { return _bdrThickness; }
            set
            {
                if (value != _bdrThickness)
                {
                    _bdrThickness = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="CornerRadius"/> to use in the cell borders.
        /// </summary>
        public CornerRadius? CornerRadius
        {
            get { return _bdrRadius; }
            set
            {
                if (value != _bdrRadius)
                {
                    _bdrRadius = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an arbitrary value to store in the cell.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set
            {
                // Boxed values compare by reference here, so setting Tag to 5 twice raises the
                // event both times.
                if (value != _tag)
                {
                    _tag = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region ** implementation

        /// <summary>
        /// Makes a copy of this <see cref="SellaRex"/>.
        /// </summary>
        /// <returns>
        /// A copy of this object.
        /// </returns>
        public SellaRex Clone()
        {
            // This is a shallow copy. Brushes, FontFamily and Tag stay shared with the original,
            // and so does the PropertyChanged delegate, so the clone's changes notify the
            // original's subscribers too.
            return (SellaRex)base.MemberwiseClone();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler field is read once, so nothing is invoked when there are no subscribers.
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Every property setter calls this after storing its new value.
        /// </summary>
        private void OnPropertyChanged()
        {
            // A null property name tells listeners that all properties may have changed. Every
            // setter raises this, so a listener cannot tell which property changed.
            OnPropertyChanged(new PropertyChangedEventArgs(null));
        }          
    
        /// <summary>
        /// Apply this SellaRex to given Border.
        /// </summary>
        /// <param name="bdr">The container of the cell content.</param>
        /// <param name="selState">The selected state of the cell.</param>
        [Obsolete("Please use Apply(Border) instead.")]
        public virtual void Apply(Border bdr, SelectedState selState)
        {
            // The selected state is ignored, and the result is the same as Apply(Border).
            Apply(bdr);
        }

        /// <summary>
        /// Apply this SellaRex to given Border.
        /// </summary>
        /// <param name="bdr">The container of the cell content.</param>
        public virtual void Apply(Border bdr)
        {
            // Only properties that are set (non-null) are written, so Apply never clears a value
            // the border already has. Applying several styles in turn layers them, and the last
            // style to set a property wins.
            if (Background != null)
                bdr.Background = Background;

            if(BorderBrush!=null)
                bdr.BorderBrush = BorderBrush;

            if(BorderThickness.HasValue)
                bdr.BorderThickness = BorderThickness.Value;

            if (CornerRadius.HasValue)
                bdr.CornerRadius = CornerRadius.Value;

            // Alignment is applied only to the border's direct child. Text alignment for TextBox
            // and TextBlock is set separately below from the same HorizontalAlignment.
            var fe = bdr.Child as FrameworkElement;
            if(fe!=null)
            {
                if (VerticalAlignment.HasValue)
                    fe.VerticalAlignment = VerticalAlignment.Value;
                if (HorizontalAlignment.HasValue)
                    fe.HorizontalAlignment = HorizontalAlignment.Value;
            }

             //apply text styles
            foreach (var child in bdr.GetChildrenOfType<FrameworkElement>())
            {
                // Controls receive the foreground and font settings. Of the text settings, only a
                // TextBox also gets wrapping and alignment, and it never gets trimming.
                Control ctrl = child as Control;
                if (ctrl != null)
                {
                    if (Foreground != null)
                        ctrl.Foreground = Foreground;
                    if (FontFamily != null)
                        ctrl.FontFamily = FontFamily;
                    if (FontSize.HasValue)
                        ctrl.FontSize = FontSize.Value;
                    if (FontWeight.HasValue)
                        ctrl.FontWeight = FontWeight.Value;
                    if (FontStyle.HasValue)
                        ctrl.FontStyle = FontStyle.Value;

                    TextBox tb = child as TextBox;
                    if (tb != null)
                    {
                        if (TextWrapping.HasValue)
                            tb.TextWrapping = GetTextWrapping(TextWrapping.Value);
                        if (HorizontalAlignment.HasValue)
                            tb.TextAlignment = GetTextAlignment(HorizontalAlignment.Value);
                    }
                }
                // TextBlock does not derive from Control, so it needs its own branch. It is the
                // only element type that receives TextTrimming.
                var tblk = child as TextBlock;
                if (tblk != null)
                {
                    if (Foreground != null)
                        tblk.Foreground = Foreground;
                    if (FontFamily != null)
                        tblk.FontFamily = FontFamily;
                    if (FontSize.HasValue)
                        tblk.FontSize = FontSize.Value;
                    if (FontWeight.HasValue)
                        tblk.FontWeight = FontWeight.Value;
                    if (FontStyle.HasValue)
                        tblk.FontStyle = FontStyle.Value;
                    if (TextWrapping.HasValue)
                        tblk.TextWrapping = GetTextWrapping(TextWrapping.Value);
                    if (HorizontalAlignment.HasValue)
                        tblk.TextAlignment = GetTextAlignment(HorizontalAlignment.Value);
                    if (TextTrimming.HasValue)
                        tblk.TextTrimming = TextTrimming.Value;
                }
            }
        }

        /// <summary>
        /// Left, Stretch and any other value map to Left. For example, a Stretch cell gets
        /// left-aligned text.
        /// </summary>
        private static TextAlignment GetTextAlignment(HorizontalAlignment ha)
        {
            switch (ha)
            {
                case Windows.UI.Xaml.HorizontalAlignment.Center:
                    return TextAlignment.Center;
                case Windows.UI.Xaml.HorizontalAlignment.Right:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Left;
            }
        }
        #endregion

        #region ** private static members
        /// <summary>
        /// True maps to Wrap and false to NoWrap, so WrapWholeWords can never be produced from a
        /// style.
        /// </summary>
        private static TextWrapping GetTextWrapping(bool wrap)
        {
            return wrap ? Windows.UI.Xaml.TextWrapping.Wrap : Windows.UI.Xaml.TextWrapping.NoWrap;
        }
        #endregion
    }

    /// <summary>
    /// Converts objects of given type to and from a string.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NullableObjectConverter<T> : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings can be converted from, which matches the casts to string in
            // ConvertFrom.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Enum names are matched case-insensitively, so "right" parses as Right. An unknown
            // name throws. A value that is not a string fails the cast before parsing.
            if (typeof(T).GetTypeInfo().IsEnum)
                return Enum.Parse(typeof(T), (string)value, true);
            if (typeof(T) == typeof(FontWeight))
            {
                // Matches a static property name of FontWeights ignoring case. For example,
                // "semibold" returns FontWeights.SemiBold. An unmatched name falls through to
                // ChangeType below.
                foreach (PropertyInfo info in typeof(FontWeights).GetRuntimeProperties())
                    if (string.Equals(info.Name, (string)value, StringComparison.OrdinalIgnoreCase))
                        return info.GetValue(null, null);
            }
            if (typeof(T) == typeof(FontStyle))
            {
                foreach (var val in Enum.GetValues(typeof(FontStyle)))
                    if (string.Equals(val.ToString(), (string)value, StringComparison.OrdinalIgnoreCase))
                        return val;
            }
            // Any other type is converted with the given culture. For example, "1,5" with a German
            // culture becomes 1.5 for a double.
            return Convert.ChangeType(value, typeof(T), culture);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion to other types is left entirely to the base TypeConverter.
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">A <see cref="System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert the value parameter to.</param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
