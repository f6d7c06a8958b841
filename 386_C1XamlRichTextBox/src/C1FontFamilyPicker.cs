using C1.Xaml;
using System;
using System.Collections.Generic;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Extends the <see cref="Control"/> class by displaying a list of font families.
    /// </summary>
    [TemplatePart(Name = "FontFamilyList", Type = typeof(ListBox))]
    public partial class C1FontFamilyPicker : Control
    {
        // ------------------------------------------------------------
        // implementation
        // ------------------------------------------------------------
        internal bool _isLoaded;

        internal ListBox _elementFontFamilyList;
        internal const string FontFamilyListElementName = "FontFamilyList";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontFamilyPicker"/> class.
        /// </summary>
        public C1FontFamilyPicker() 
        {
            DefaultStyleKey = typeof(C1FontFamilyPicker);
        }

        /// <summary>
        /// Looks up the template parts when the control template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;

            // The list is required. Without it, errors is non-empty and the method throws outside
            // the designer.
            _elementFontFamilyList = GetTemplateChild<ListBox>(FontFamilyListElementName, true, ref errors);
            if (_elementFontFamilyList != null)
            {
                // If required, initialize FontFamilyListElement.
                InitializeFontFamilyList();
            }

            // Handled the same way as in the table dialog: a missing template returns quietly, a
            // broken one throws at run time only.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FontFamilyPicker.\nDetails: {0}", errors));
                }
                return;
            }
            OnAfterApplyTemplate();
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Gets or sets the list of font families.
        /// </summary>
        public List<string> FontFamilies { get; internal set; }

        /// <summary>
        /// Gets or sets the selected font family from the list.
        /// </summary>
        public string SelectedFont { get; internal set; }

        /// <summary>
        /// Occurs when a type of font is selected from the list.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Executed when the template is completely loaded.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // Focus the font family
            if (_elementFontFamilyList != null)
            {
                _elementFontFamilyList.Focus();

                // FontFamilies must be set before the template is applied, or this throws. An
                // unknown or null SelectedFont gives IndexOf -1, which clears the selection.
                _elementFontFamilyList.SelectedIndex = FontFamilies.IndexOf(SelectedFont);
                // Subscribed after the initial index is set, so the initial selection raises no
                // SelectionChanged.
                _elementFontFamilyList.SelectionChanged += OnSelectionChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // With -1 there is no item to scroll to, so the scroll is skipped.
            if (_elementFontFamilyList != null && _elementFontFamilyList.SelectedIndex != -1)
            {
                // Brings the preselected font into view in a long list.
                _elementFontFamilyList.ScrollIntoView(_elementFontFamilyList.Items[_elementFontFamilyList.SelectedIndex]);
            }
        }
    }
}
