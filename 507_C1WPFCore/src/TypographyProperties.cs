#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides attached properties to apply typography effects to text.
    /// </summary>
    public static class TypographyExtensions
    {
        /// <summary>
        /// Gets a value that indicates whether a text is uppercase or lowercase or converted as is.
        /// </summary>
        /// <param name="element">The element to which the property is applied.</param>
        /// <returns>One of the <see cref="CharacterCasing"/> values that specifies whether a text is uppercase or lowercase
        /// or converted as is.</returns>
        public static CharacterCasing GetCharacterCasing(DependencyObject element) { return (CharacterCasing)element.GetValue(CharacterCasingProperty); }

        /// <summary>
        /// Sets a value that indicates whether a text is uppercase or lowercase or converted as is.
        /// </summary>
        /// <param name="element">The element to which the property is applied.</param>
        /// <param name="value">One of the <see cref="CharacterCasing"/> values that specifies whether a text is uppercase
        /// or lowercase or converted as is.</param>
        public static void SetCharacterCasing(DependencyObject element, CharacterCasing value) { element.SetValue(CharacterCasingProperty, value); }

        private static DependencyPropertyDescriptor TextDp = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));
        private static DependencyPropertyDescriptor AccessTextDp = DependencyPropertyDescriptor.FromProperty(AccessText.TextProperty, typeof(AccessText));

        /// <summary>
        /// Caches the "Text" descriptor per control type. A null result is cached too, so types
        /// without a Text property are not looked up again.
        /// </summary>
        private static Dictionary<Type, DependencyPropertyDescriptor?> Descriptors = new Dictionary<Type, DependencyPropertyDescriptor?>();

        /// <summary>
        /// Identifies the CharacterCasing dependency property.
        /// </summary>
        public static readonly DependencyProperty CharacterCasingProperty =
            DependencyProperty.RegisterAttached("CharacterCasing", typeof(CharacterCasing), typeof(TypographyExtensions),
            new FrameworkPropertyMetadata(CharacterCasing.Normal, FrameworkPropertyMetadataOptions.Inherits, OnCharacterCasingChanged));

        /// <summary>
        /// The property inherits, so setting it on a container reaches every text element inside,
        /// and each one runs this callback on every casing change.
        /// </summary>
        private static void OnCharacterCasingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBlock txt)
            {
                // Watches Text so that a value assigned later is wrapped again with the case
                // converter.
                TextDp.AddValueChanged(txt, Txt_TextChanged);
                txt.Unloaded += TextBlock_Unloaded;
                // Empty text is left as is. The Text watcher binds it once a value arrives.
                if (!string.IsNullOrEmpty(txt.Text))
                {
                    BindTextBlock(txt, (CharacterCasing)e.NewValue!);
                }

            }
            else if (d is AccessText accTxt)
            {
                AccessTextDp.AddValueChanged(accTxt, AccessTxt_TextChanged);
                accTxt.Unloaded += AccessTex_Unloaded;
                if (!string.IsNullOrEmpty(accTxt.Text))
                {
                    BindAccessText(accTxt, (CharacterCasing)e.NewValue!);
                }
            }
            else if (d is Control control)
            {
                var t = control.GetType();
                if (!Descriptors.ContainsKey(t))
                {
                    // Returns null when the type has no Text dependency property. Such controls
                    // are then ignored.
                    var descriptor = DependencyPropertyDescriptor.FromName("Text", t, t);
                    Descriptors[t] = descriptor;
                }

                var pemDescriptor = Descriptors[t];
                if (pemDescriptor == null)
                    return;

                pemDescriptor.AddValueChanged(control, Control_TextChanged);
                control.Unloaded += Control_Unloaded;
                if (!string.IsNullOrEmpty((string)pemDescriptor.GetValue(control)!))
                {
                    BindControl(control, (CharacterCasing)e.NewValue!);
                }

            }
        }

        private static void BindTextBlock(TextBlock txt, CharacterCasing val)
        {
            // Text is replaced by a new binding that copies the original one and adds a converter
            // applying the casing.
            var binding = Rebind(txt.GetBindingExpression(TextBlock.TextProperty), txt.Text, val);
            //one time binding need to have update the binding to add when time changed again binding updated when it is OneTime
            if (binding.Mode == BindingMode.OneTime)
            {
                // The unload handler is reused here only to remove the Text watcher and the
                // Unloaded handler for this element.
                TextBlock_Unloaded(txt, null!);
            }

            txt.SetBinding(TextBlock.TextProperty, binding);

        }

        private static void BindAccessText(AccessText txt, CharacterCasing val)
        {
            var binding = Rebind(txt.GetBindingExpression(AccessText.TextProperty), txt.Text, val);
            //one time binding need to have update the binding to add when time changed again binding updated when it is OneTime
            if (binding.Mode == BindingMode.OneTime)
            {
                AccessTex_Unloaded(txt, null!);
            }
            txt.SetBinding(AccessText.TextProperty, binding);
        }

        private static void BindControl(Control txt, CharacterCasing val)
        {
            var descriptor = Descriptors[txt.GetType()];
            var binding = Rebind(txt.GetBindingExpression(descriptor!.DependencyProperty), (string)descriptor.GetValue(txt), val);
            //one time binding need to have update the binding to add when time changed again binding updated when it is OneTime
            if (binding.Mode == BindingMode.OneTime)
            {
                Control_Unloaded(txt, null!);
            }

            txt.SetBinding(descriptor.DependencyProperty, binding);
        }

        /// <summary>
        /// Only Mode, Path, one source kind and ElementName are carried over. Without an existing
        /// binding, the current text becomes the Source with no path, so "Save" with Upper displays
        /// "SAVE".
        /// </summary>
        private static Binding Rebind(BindingExpression original, string text, CharacterCasing val)
        {


            var binding = new Binding();
            var caseConverter = new CaseConverter { Case = val };
            //no biding just a value need to set it to binding value to converter can work
            if (original != null)
            {
                var originalBinding = original.ParentBinding;
                //copy original binding like source,path ect
                binding.Mode = originalBinding.Mode;
                binding.Path = originalBinding.Path;
                //Binding source
                if(originalBinding.RelativeSource != null)
                {
                    binding.RelativeSource = originalBinding.RelativeSource;
                }
                else if(originalBinding.Source != null)
                {
                    binding.Source = originalBinding.Source;
                }

                if (!string.IsNullOrEmpty(originalBinding.ElementName))
                {
                    binding.ElementName = originalBinding.ElementName;
                }

                // A converter that is already a CaseConverter is not nested inside the new one, so
                // repeated rebinding never stacks case converters.
                if (originalBinding.Converter != null && !(originalBinding.Converter is CaseConverter))
                {
                    //Set originalBinding converter to our converter can worked on original converter
                    caseConverter.Converter = originalBinding.Converter;
                    caseConverter.ConverterParameter = originalBinding.ConverterParameter;
                    caseConverter.ConverterCulture = originalBinding.ConverterCulture;
                }
                else if (originalBinding.Converter is CaseConverter oldCaseConverter)
                {
                    caseConverter.Converter = oldCaseConverter.Converter;
                    caseConverter.ConverterParameter = oldCaseConverter.ConverterParameter;
                    caseConverter.ConverterCulture = oldCaseConverter.ConverterCulture;
                }
            }
            else
            {
                binding.Source = text;
            }

            binding.Converter = caseConverter;
            return binding;
        }

        private static void Txt_TextChanged(object sender, EventArgs e)
        {
            BindTextBlock((sender as TextBlock)!, GetCharacterCasing((sender as TextBlock)!));
        }

        private static void AccessTxt_TextChanged(object sender, EventArgs e)
        {
            BindAccessText((sender as AccessText)!, GetCharacterCasing((sender as AccessText)!));
        }

        private static void Control_TextChanged(object sender, EventArgs e)
        {
            var ctrl = (sender as Control)!;

            var descriptor = Descriptors[ctrl.GetType()];
            BindControl(ctrl, GetCharacterCasing(ctrl));
        }

        private static void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            var txt = (sender as Control)!;

            Descriptors[txt.GetType()]!.RemoveValueChanged(txt, Control_TextChanged);
            txt.Unloaded -= Control_Unloaded;
        }

        private static void AccessTex_Unloaded(object sender, RoutedEventArgs e)
        {
            var txt = (sender as AccessText)!;

            AccessTextDp.RemoveValueChanged(txt, AccessTxt_TextChanged);
            txt.Unloaded -= AccessTex_Unloaded;
        }

        private static void TextBlock_Unloaded(object sender, RoutedEventArgs e)
        {
            var txt = (sender as TextBlock)!;

            TextDp.RemoveValueChanged(txt, Txt_TextChanged);
            txt.Unloaded -= TextBlock_Unloaded;
        }
    }

    /// <summary>
    /// Runs an optional wrapped converter first, then applies the casing to string results. Any
    /// other result passes through unchanged.
    /// </summary>
    internal class CaseConverter : IValueConverter
    {
        public CharacterCasing Case { get; set; }
        public IValueConverter? Converter { get; set; }
        public object? ConverterParameter { get; set; }
        public System.Globalization.CultureInfo? ConverterCulture { get; set; }

        public CaseConverter()
        {
            Case = CharacterCasing.Normal;
        }

        public object Convert(object? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (Converter != null)
            {

                // The wrapped converter is asked for a string. Its culture falls back to the
                // binding's culture when none was copied.
                value = Converter.Convert(value, typeof(string), ConverterParameter, ConverterCulture ?? culture);
            }

            if (value is string str)
            {
                switch (Case)
                {
                case CharacterCasing.Lower:
                    // The parameterless ToLower and ToUpper use the current culture's casing
                    // rules.
                    return str.ToLower();
                case CharacterCasing.Normal:
                    return str;
                case CharacterCasing.Upper:
                    return str.ToUpper();
                default:
                    return str;
                }
            }

            return value!;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
