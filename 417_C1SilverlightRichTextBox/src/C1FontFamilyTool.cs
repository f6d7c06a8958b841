using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{   
    /// <summary>
    /// Represents an editor for changing the font.
    /// </summary>
	public class C1FontFamilyTool : C1ComboTool<FontFamily>
    {
        /// <summary>
        /// Initializes a new instance of the C1FontFamilyTool.
        /// </summary>
		public C1FontFamilyTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1FontFamilyTool);

			DefaultFont = new FontFamily("Lucida Grande");

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Font);

            SetBinding(ItemsSourceProperty, new Binding("FontFamilies"));
            
            ItemConverter = new FontFamilyStringConverter();
		}

        /// <summary>
        /// Gets or sets the default font.
        /// </summary>
        /// <value>The default font.</value>
		public FontFamily DefaultFont { get; set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>Returns the value</returns>
		protected override FontFamily GetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
		{
			return range.FontFamily;
		}

        /// <summary>
        /// Sets the specified range with the specified value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range, FontFamily value)
        {
          range.FontFamily = value;
        }

        /// <summary>
        /// Selects the value
        /// </summary>
        /// <param name="value">The value</param>
        protected override void SelectValue(FontFamily value)
		{
			SelectedItem = value;
		}

        private class FontFamilyStringConverter : TypeConverter
        {
            private Dictionary<object, object> _cache = new Dictionary<object, object>();

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (value != null)
                {
                    object result = new FontFamilyConverter().Convert(value, destinationType, null, null);
                    if (result != null)
                    {
                        _cache[result] = value;
                        return result;
                    }
                }
                return null;
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                object result;
                _cache.TryGetValue(value, out result);
                return result;
            }
        }
	}
}
