/*
 * Concrete style property editor made of a caption label, a text box, and a number-with-unit
 * control on a right panel that is shown only when CanBeNumeric is set. The constructor wires the
 * text box, the number control and the state box to the base class handlers, so the base does the
 * syncing and state display. In URL mode the box holds the bare URL, and TextPropertyValue
 * converts to and from the CSS form through ValuesConverter.
 */
namespace C1.Win.NormeRel.Internal
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Reflection;

  [SmartAssembly.Attributes.DoNotObfuscateType]
  [ToolboxItem( true )]
  [Obfuscation( Exclude=true, ApplyToMembers=true )]
  internal partial class TextBoxStylePropertyControl : StylePropertyEditorControlBase
  {
    #region C1-010904

    private bool _canBeNumeric;
    private bool _isURL;
    private bool _displayPropertyName = true;

    #endregion
    public TextBoxStylePropertyControl()
    {
      // The designer code wraps its setup in BeginInit/EndInit on this control, so the control is
      // initialized when it returns. Handlers are attached after that, so the designer's property
      // writes fire none of them.
      InitializeComponent();

      InitializeStylePropertyEditorControl();

      RefreshGUI();
    }

    private void InitializeStylePropertyEditorControl()
    {
      // Key filtering is attached only to the text box, and the base checks CanBeNumeric before
      // suppressing any input.
      _textBoxPropertyValue.KeyDown += new KeyEventHandler( OnKeyDown );
      _textBoxPropertyValue.KeyPress += new KeyPressEventHandler( OnKeyPress );
      _textBoxPropertyValue.TextChanged += ( a, b ) => 
      {
        OnTextPropertyValueChanged();
      };

      _numericUnitControl.NumberChanged += ( a, b ) =>
      {
        OnNumericUnitControlNumberChanged();
      };

      _inheritedStylePropertyStateBox.ImageClick += ( a, b ) =>
      {
        OnStateBoxClick();
      };
    }

    #region Properties

    public override string Caption
    {
      get
      {
        return _labelPropertyName.Text;
      }
      set
      {
        _labelPropertyName.Text = value;
      }
    }

    private void RefreshGUI()
    {
      // Hiding the right panel lets the left panel, docked to fill, and its text box take the full
      // width.
      _panelRight.Visible = CanBeNumeric;
    }

    public bool DisplayPropertyName
    {
      get
      {
        return _displayPropertyName;
      }
      set
      {
        _displayPropertyName = value;
        // Hides or shows the whole caption row above the value.
        _panelTop.Visible = _displayPropertyName;
      }
    }

    public TextBox TextBox
    {
      get
      {
        return _textBoxPropertyValue;
      }
    }

    [DefaultValue( false )]
    public override bool CanBeNumeric
    {
      get
      {
        return _canBeNumeric;
      }
      set
      {
        _canBeNumeric = value;

        RefreshGUI();
      }
    }

    #region C1-010904
    /// <summary>
    /// Gets or sets value indicating whether actual value is url or not - 
    /// in general, we will show url in form without 'url(' and ')'
    /// </summary>
    public bool IsURL
    {
      get
      {
        return _isURL;
      }
      set
      {
        _isURL = value;
      }
    }

    public override object PropertyValue
    {
      get
      {
        // In URL mode this returns the bare box text, not the CSS form that TextPropertyValue
        // gives, so bindings on PropertyValue see the unwrapped URL.
        if( _isURL )
        {
          return _textBoxPropertyValue.Text;
        }
        else
        {
          return (string)base.PropertyValue;
        }
      }
      set
      {
        // Dropped before initialization, like the base setter. In URL mode a null or empty value
        // clears the box.
        if( !IsInitialized )
        {
          return;
        }

        if( _isURL )
        {
          // The value goes into the box converted through UrlFromCssUrl, the same as the
          // TextPropertyValue setter.
          string text = value as string;
          _textBoxPropertyValue.Text = string.IsNullOrEmpty( text ) ? "" : C1.Win.Util.ValuesConverter.UrlFromCssUrl( text );

          RefreshControlState();
        }
        else
        {
          base.PropertyValue = value;
        }
      }
    }

    /// <summary>
    /// Redefine to use C1.Win.Util.ValuesConverter when actual value is url - show value in
    /// url view (without 'url(' and ')').
    /// </summary>
    public override string TextPropertyValue
    {
      get
      {
        string result = _textBoxPropertyValue.Text;
        if( _isURL && !string.IsNullOrEmpty( result ) )
        {
          result = C1.Win.Util.ValuesConverter.UrlToCssUrl( result );
        }

        return result;
      }
      set
      {
        if( IsInitialized )
        {
          if( _isURL && !string.IsNullOrEmpty( value ) )
          {
            _textBoxPropertyValue.Text = C1.Win.Util.ValuesConverter.UrlFromCssUrl( value );
          }
          else
          {
            // Null becomes an empty box, which HasValue reads as unset.
            _textBoxPropertyValue.Text = ( value == null ) ? "" : ( value as string );
          }

          RefreshControlState();
        }
      }
    }
    #endregion

    #region Overrides

    protected override InheritedStylePropertyStateBox StateBox
    {
      get
      {
        return _inheritedStylePropertyStateBox;
      }
    }

    protected override NumericUnitControl NumericUnitControl
    {
      get
      {
        return _numericUnitControl;
      }
    }

    protected override Control ControlToSetErrorFor
    {
      get
      {
        return _textBoxPropertyValue;
      }
    }

    #endregion

    #endregion
  }
}
