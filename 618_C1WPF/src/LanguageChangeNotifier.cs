// Joined into C1.WPF from 428_C1Silverlight/src/LanguageChangeNotifier.cs (namespace C1.Silverlight): no C1.WPF part holds it.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace C1.WPF
{
    /// <summary>
    /// Calls the callback with the element's culture on construction, on each Loaded, and whenever
    /// the element's Language changes.
    /// </summary>
    internal class LanguageChangeNotifier : DependencyObject
    {
        private readonly FrameworkElement _element;
        private readonly Action<CultureInfo> _changeCallBack;

        private static readonly DependencyProperty LanguageSinkProperty = DependencyProperty.Register("LanguageSink", typeof(XmlLanguage), typeof(LanguageChangeNotifier), new PropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name), OnLanguageSinkChanged));

        private readonly Binding _langBind;


        public LanguageChangeNotifier(FrameworkElement element, Action<CultureInfo> changeCallBack)
        {
            _element = element;
            _changeCallBack = changeCallBack;

            _langBind = new Binding("Language")
            {
                Source = _element,
                Mode = BindingMode.OneWay
            };

            // The one-way binding copies the element's Language into LanguageSink. Each change
            // runs OnLanguageSinkChanged.
            BindingOperations.SetBinding(this, LanguageSinkProperty, _langBind);
            // The callback may receive the same culture more than once.
            _element.Loaded += (s, e) => OnLanguageChanged();
            OnLanguageChanged();
        }

        private static void OnLanguageSinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LanguageChangeNotifier)d).OnLanguageChanged();
        }

        internal virtual void OnLanguageChanged()
        {
            _changeCallBack.Invoke(GetCulture());
        }

        public CultureInfo GetCulture()
        {
            // The current culture is used when there is no element or no language.
            CultureInfo ci = CultureInfo.CurrentCulture;
            if (_element != null)
            {
                XmlLanguage l = (XmlLanguage)_element.GetValue(FrameworkElement.LanguageProperty);
                if (l != null)
                {
                    try
                    {
                        ci = new CultureInfo(l.IetfLanguageTag);
                    }
                    catch (InvalidOperationException)
                    {
                        ci = new CultureInfo("en-us");
                    }
                    catch (ArgumentException)
                    {
                        ci = new CultureInfo("en-us");
                    }
                }
            }

            return ci;
        }
    }
}
