using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Automation.Peers;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml;

#if WPF || MR
using Point = System.Windows.Point;
using Thickness = System.Windows.Thickness;
using FontFamily = System.Windows.Media.FontFamily;
#endif

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Represents a dialog used to choose the font family.
  /// </summary>
  [TemplatePart(Name = "FontFamilyList", Type = typeof(ListBox))]
  public partial class C1FontFamilyPicker : Control
  {
    /// <summary>
    /// Gets list of the FontFamily items.
    /// </summary>
    public List<string> FontFamilies { get; internal set; }

    /// <summary>
    /// The name of the currently selected Font Family.
    /// </summary>
    public string SelectedFont { get; internal set; }

    /// <summary>
    /// Occurs when the Font Family is selected.
    /// </summary>
    public event EventHandler Completed;

    /// <summary>
    /// Template part name. Default tag: "FontFamilyList"
    /// </summary>
    internal const string FontFamilyListElementName = "FontFamilyList";

    internal bool _isLoaded;

    internal ListBox _elementFontFamilyList;

    /// <summary>
    /// C1FontFamilyPicker constructor.
    /// </summary>
    public C1FontFamilyPicker()
    {
#if WPF || MR
#else
      this.DefaultStyleKey = typeof(C1FontFamilyPicker);
#endif
    }

    /// <summary>
    /// Called when the System.Windows.Controls.Control.Template property changes.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string errors = string.Empty;
      base.OnApplyTemplate();
      this._isLoaded = true;
      this._elementFontFamilyList = GetTemplateChild<ListBox>(FontFamilyListElementName, true, ref errors);
      if (this._elementFontFamilyList != null)
        InitializeFontFamilyList();

      if (!string.IsNullOrEmpty(errors))
      {
        this._isLoaded = false;
        if (Template == null)
          return;
        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1FontFamilyPicker.\nDetails: {0}", errors));
      }
      else // Everything is fine. 
        OnAfterApplyTemplate();
    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      DependencyObject templateChild = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
      return templateChild as T;
    }

    private void OnAfterApplyTemplate()
    {
      if (_elementFontFamilyList != null)
      {
        _elementFontFamilyList.Focus();
        _elementFontFamilyList.SelectedIndex = FontFamilies.IndexOf(SelectedFont);
        _elementFontFamilyList.SelectionChanged += OnSelectionChanged;
      }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      if (_elementFontFamilyList != null && _elementFontFamilyList.SelectedIndex != -1)
      {
        _elementFontFamilyList.ScrollIntoView(_elementFontFamilyList.Items[_elementFontFamilyList.SelectedIndex]);
      }
    }
  }
}
