using System.Globalization;
using System.Linq.Expressions;

using Xamarin.Forms;

using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Calendar
{
    partial class C1Calendar
    {
        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindablePropertyEx.Register<C1Calendar, double>(p => p.FontSize, double.NaN, (c, o, n) => c._defaultFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindablePropertyEx.Register<C1Calendar, string>(p => p.FontFamily, default(string), (c, o, n) => c._defaultFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderFontFamilyProperty = BindablePropertyEx.Register<C1Calendar, string>(p => p.HeaderFontFamily, default(string), (c, o, n) => c._headerFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderFontAttributesProperty = BindablePropertyEx.Register<C1Calendar, FontAttributes>(p => p.HeaderFontAttributes, default(FontAttributes), (c, o, n) => c._headerFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="HeaderFontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeaderFontSizeProperty = BindablePropertyEx.Register<C1Calendar, double>(p => p.HeaderFontSize, double.NaN, (c, o, n) => c._headerFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekFontFamilyProperty = BindablePropertyEx.Register<C1Calendar, string>(p => p.DayOfWeekFontFamily, default(string), (c, o, n) => c._dayOfWeekFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekFontAttributesProperty = BindablePropertyEx.Register<C1Calendar, FontAttributes>(p => p.DayOfWeekFontAttributes, default(FontAttributes), (c, o, n) => c._dayOfWeekFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="DayOfWeekFontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayOfWeekFontSizeProperty = BindablePropertyEx.Register<C1Calendar, double>(p => p.DayOfWeekFontSize, double.NaN, (c, o, n) => c._dayOfWeekFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayFontFamilyProperty = BindablePropertyEx.Register<C1Calendar, string>(p => p.TodayFontFamily, default(string), (c, o, n) => c._todayFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayFontAttributesProperty = BindablePropertyEx.Register<C1Calendar, FontAttributes>(p => p.TodayFontAttributes, FontAttributes.Bold, (c, o, n) => c._todayFont?.OnChanged());

        /// <summary>
        /// Identifies the <see cref="TodayFontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayFontSizeProperty = BindablePropertyEx.Register<C1Calendar, double>(p => p.TodayFontSize, double.NaN, (c, o, n) => c._todayFont?.OnChanged());

        /// <summary>
        /// Gets or sets the font size of the default calendar text.
        /// </summary>
        public double FontSize
        {
            // NaN is the default, so this calendar carries no size of its own unless one is set.
            // The callback uses ?. because a value can arrive before InitializeFonts has created
            // _defaultFont. Unlike the header and day-of-week fonts, Initialize attaches no
            // Refresh handler to _defaultFont.Changed.
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the default calendar text.
        /// </summary>
        public string FontFamily
        {
            // A change only notifies _defaultFont. The header, day-of-week and today fonts are
            // cascaded over _defaultFont in Initialize, so they are built on this family as well.
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the header.
        /// </summary>
        public double HeaderFontSize
        {
            // NaN default. Together with the header family and attributes, this feeds _headerFont,
            // whose Changed event Initialize wires to Refresh.
            get { return (double)GetValue(HeaderFontSizeProperty); }
            set { SetValue(HeaderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the header.
        /// </summary>
        public string HeaderFontFamily
        {
            get { return (string)GetValue(HeaderFontFamilyProperty); }
            set { SetValue(HeaderFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of the header.
        /// </summary>
        public FontAttributes HeaderFontAttributes
        {
            // The default font has no attributes property of its own, because InitializeFonts
            // fixes its attributes to default(FontAttributes). Attributes exist only for the
            // header, day-of-week and today fonts.
            get { return (FontAttributes)GetValue(HeaderFontAttributesProperty); }
            set { SetValue(HeaderFontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the day of week names.
        /// </summary>
        public double DayOfWeekFontSize
        {
            // Any day-of-week font change reaches Refresh through the _dayOfWeekFont.Changed
            // subscription made in Initialize.
            get { return (double)GetValue(DayOfWeekFontSizeProperty); }
            set { SetValue(DayOfWeekFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the day of week names.
        /// </summary>
        public string DayOfWeekFontFamily
        {
            get { return (string)GetValue(DayOfWeekFontFamilyProperty); }
            set { SetValue(DayOfWeekFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of the day of week names.
        /// </summary>
        public FontAttributes DayOfWeekFontAttributes
        {
            get { return (FontAttributes)GetValue(DayOfWeekFontAttributesProperty); }
            set { SetValue(DayOfWeekFontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of today.
        /// </summary>
        public double TodayFontSize
        {
            // Today fonts apply only to the default day label built by GetDaySlot. That label is
            // bypassed when a day template or a DaySlotLoading handler supplies the view.
            get { return (double)GetValue(TodayFontSizeProperty); }
            set { SetValue(TodayFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of today.
        /// </summary>
        public string TodayFontFamily
        {
            get { return (string)GetValue(TodayFontFamilyProperty); }
            set { SetValue(TodayFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of today. The default value is bold.
        /// </summary>
        public FontAttributes TodayFontAttributes
        {
            // The Bold default matches IsBold = true on the _todayFont declaration; keep the two
            // in step. Initialize subscribes no Refresh handler to _todayFont.Changed.
            get { return (FontAttributes)GetValue(TodayFontAttributesProperty); }
            set { SetValue(TodayFontAttributesProperty, value); }
        }
    }
}
