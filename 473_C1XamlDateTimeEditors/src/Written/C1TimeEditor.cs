// The date-time format look-up that the date picker (578's C1DatePicker) calls as C1TimeEditor.GetCurrentDateTimeFormat:
// the picker formats, parses and shows its watermark with it. The time editor control itself (C1TimeEditor, with
// C1TimeEditorFormat and C1DateTimePicker, listed by the XAML type info) stands in no part; only this member is written,
// from its callers.
using System.Globalization;
#if WINDOWS_UWP
using Windows.UI.Xaml;

namespace C1.Xaml.DateTimeEditors
#else
using System.Windows;

namespace C1.WPF.DateTimeEditors
#endif
{
    public partial class C1TimeEditor
    {
        /// <summary>
        /// The date and time patterns for the element: those of its Language (a BCP-47 tag) when it names a known
        /// culture, else the current culture's.
        /// </summary>
        internal static DateTimeFormatInfo GetCurrentDateTimeFormat(FrameworkElement element)
        {
#if WINDOWS_UWP
            return GetCulture(element == null ? null : element.Language).DateTimeFormat;
#else
            return GetCulture(element == null || element.Language == null ? null : element.Language.IetfLanguageTag).DateTimeFormat;
#endif
        }

        internal static CultureInfo GetCulture(string language)
        {
            if (!string.IsNullOrEmpty(language))
            {
                try
                {
                    return new CultureInfo(language);
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return CultureInfo.CurrentCulture;
        }
    }
}
