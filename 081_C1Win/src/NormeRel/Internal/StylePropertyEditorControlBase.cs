/*
 * Base for one style property editor row that keeps a text value, an optional number-with-unit
 * control and a state box in step. Text edits go through OnTextPropertyValueChanged, which raises
 * OnPropertyValueChanged, copies parseable text into the number control and updates the state box.
 * Number edits come back through OnNumericUnitControlNumberChanged as CSS text. Two flags stop
 * these paths from re-entering each other, and an init counter gates the handlers and the
 * PropertyValue setter.
 */
namespace C1.Win.NormeRel.Internal
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  [ToolboxItem( false )]
  [TypeDescriptionProvider( typeof( ConcreteControlClassProvider<UserControl> ) )]
  [ConcreteControlClass( typeof( StylePropertyEditorControlBaseStub ) )]
  internal abstract class StylePropertyEditorControlBase : UserControl, ISupportInitializeNotification
  {
    #region Fields

    private string _propertyName = "";
    /// <summary>
    /// Restored by RollbackInitialValue and by a click on a Specified state box; only
    /// SaveCurrentValue sets it.
    /// </summary>
    private object _initialValue;
    private bool _isNumericUnitControlNumberChanging;
    private bool _isTextPropertyValueChanging;
    /// <summary>
    /// Set by OnKeyDown and read by the KeyPress that follows, which suppresses the character.
    /// </summary>
    private bool _nonNumberEntered;

    #endregion Fields

    #region Constructors

    protected StylePropertyEditorControlBase()
    {
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DefaultValue("")]
    public abstract string TextPropertyValue { get; set; }

    [DefaultValue( StyleUnitType.px )]
    public StyleUnitType DefaultUnitType
    {
      get
      {
        // Without a number control the unit falls back to px and writes are dropped;
        // AllowNegativeNumbers likewise reports true.
        if( NumericUnitControl == null )
        {
          return StyleUnitType.px;
        }

        return NumericUnitControl.DefaultUnitType;
      }
      set
      {
        if( NumericUnitControl != null )
        {
          NumericUnitControl.DefaultUnitType = value;
        }
      }
    }

    [DefaultValue( false )]
    public abstract bool CanBeNumeric { get; set; }

    public virtual bool AllowNegativeNumbers
    {
      get
      {
        if( NumericUnitControl == null )
        {
          return true;
        }

        return NumericUnitControl.AllowNegativeNumbers;
      }
      set
      {
        if( NumericUnitControl != null )
        {
          NumericUnitControl.AllowNegativeNumbers = value;
        }
      }
    }

    [DefaultValue("")]
    public virtual string PropertyName
    {
      get
      {
        return _propertyName;
      }
      set
      {
        _propertyName = value;
      }
    }

    [Browsable(false)]
    public virtual string PropertyKeyName
    {
      get
      {
        return PropertyName;
      }
    }

    [DefaultValue("")]
    [Browsable(false)]
    public virtual object PropertyValue
    {
      get
      {
        return TextPropertyValue;
      }
      set
      {
        // Writes made while IsInitialized is false are dropped. The cast accepts only a string or
        // null.
        if( IsInitialized )
        {
          TextPropertyValue = (string)value;
        }
      }
    }

    public virtual string Caption
    {
      get
      {
        return PropertyName;
      }
      set
      {
        PropertyName = value;
      }
    }

    protected abstract InheritedStylePropertyStateBox StateBox { get; }

    protected abstract NumericUnitControl NumericUnitControl { get; }

    protected abstract Control ControlToSetErrorFor { get; }

    #endregion Properties

    #region Methods

    // Public Methods

    public void Init( string textValue, object defaultValue )
    {
      TextPropertyValue = textValue;
      SaveCurrentValue( defaultValue );

      RefreshControlState();
    }

    public void Bind( object dataSource, string dataMember, object defaultValue )
    {
      // The binding is added first, then the member's current value is read through reflection and
      // assigned. That assignment has no effect unless the control is already initialized.
      DataBindings.Add( "PropertyValue", dataSource, dataMember );
      PropertyValue = dataSource.GetType().GetProperty( dataMember ).GetValue( dataSource, null );

      SaveCurrentValue( defaultValue );

      RefreshControlState();
    }

    public void SaveCurrentValue( object defaultValue )
    {
      _initialValue = defaultValue;
    }

    public void RollbackInitialValue()
    {
      PropertyValue = _initialValue;
    }

    public event EventHandler OnPropertyValueChanged;

    public virtual bool HasValue
    {
      get
      {
        if( !Enabled )
        {
          return false;
        }

        object value = PropertyValue;
        if( value is string )
        {
          // An empty string counts as no value, the same as null, and a disabled control never has
          // a value.
          return ( value as string ) != "";
        }
        else
        {
          return value != null;
        }
      }
    }

    public virtual void RefreshControlState()
    {
      // BeginInit makes IsInitialized false while the state box changes, so the handlers gated on
      // it do nothing. The closing EndInit leaves the control initialized and may raise
      // Initialized.
      BeginInit();
      if( StateBox != null )
      {
        if( HasValue )
        {
          StateBox.State = InheritedStylePropertyStateBoxState.Specified;
        }
        else
        {
          StateBox.State = InheritedStylePropertyStateBoxState.None;
        }
      }
      EndInit();
    }

    // Protected Methods

    protected void OnTextPropertyValueChanged()
    {
      // The flag blocks re-entry: writing the parsed number back as text raises TextChanged again,
      // and that call returns here at once.
      if( !IsInitialized || _isTextPropertyValueChanging )
      {
        return;
      }

      _isTextPropertyValueChanging = true;

      try
      {
        if( OnPropertyValueChanged != null )
        {
          OnPropertyValueChanged( this, EventArgs.Empty );
        }

        if( CanBeNumeric && !_isNumericUnitControlNumberChanging )
        {
          Number number;
          // Text that parses is shown in the number control with the control's current unit kept,
          // so typing 12 while the control is on em gives 12 in em.
          // OnNumericUnitControlNumberChanged then rewrites the text as that number's CSS value.
          // Text that fails to parse clears the number. This step is skipped when the change came
          // from the number control itself.
          if( Number.TryParse( TextPropertyValue, out number, DefaultUnitType ) )
          {
            if( NumericUnitControl.Number != null )
            {
              number.Unit = NumericUnitControl.Number.Unit;
            }
            
            NumericUnitControl.Number = number;
            OnNumericUnitControlNumberChanged();
          }
          else
          {
            NumericUnitControl.Number = null;
          }
        }

        RefreshControlState();
      }
      finally
      {
        _isTextPropertyValueChanging = false;
      }
    }

    protected void OnNumericUnitControlNumberChanged()
    {
      if( _isNumericUnitControlNumberChanging )
      {
        return;
      }

      // While this flag is set, the text path does not re-parse the text it is about to receive.
      _isNumericUnitControlNumberChanging = true;

      try
      {
        PropertyValue = NumericUnitControl.Number.GetCssValue();

        // This raises the change notification and state refresh even if the text write raised no
        // TextChanged. When called from inside OnTextPropertyValueChanged, the guard there makes
        // it return at once.
        OnTextPropertyValueChanged();
      }
      finally
      {
        _isNumericUnitControlNumberChanging = false;
      }
    }

    protected void OnStateBoxClick()
    {
      if( !IsInitialized )
      {
        return;
      }

      // Clicking a Specified box resets the value to the saved one; any other state does nothing
      // here.
      if( StateBox.State == InheritedStylePropertyStateBoxState.Specified )
      {
        PropertyValue = _initialValue;
      }
    }

    protected void OnKeyDown( object sender, KeyEventArgs e )
    {
      _nonNumberEntered = false;

      // Any key other than the top-row and keypad digits is flagged, including the decimal point,
      // except Backspace and an accepted minus.
      if( ( ( ( ( e.KeyCode < Keys.D0 ) || ( e.KeyCode > Keys.D9 ) ) &&
          ( ( e.KeyCode < Keys.NumPad0 ) || ( e.KeyCode > Keys.NumPad9 ) ) ) ) )
      {
        if( AllowNegativeNumbers )
        {
          if( e.KeyCode == Keys.Subtract ||
              ( e.KeyCode == Keys.OemMinus && e.Modifiers == Keys.None ) )
          {
            TextBox tb = sender as TextBox;
            ComboBox cb = sender as ComboBox;
            int selectionStart = -1;
            int selectionEnd = -1;
            string text = "";

            if( tb != null )
            {
              text = tb.Text;
              selectionStart = tb.SelectionStart;
              selectionEnd = selectionStart + tb.SelectionLength;
            }
            else if( cb != null )
            {
              text = cb.Text;
              selectionStart = cb.SelectionStart;
              selectionEnd = selectionStart + cb.SelectionLength;
            }

            // A minus is accepted only at the start of the text and not in front of an existing
            // minus. With 5 and the caret at 0, selectionEnd is 0 and text[0] is 5, so the minus
            // passes. With -5 it is blocked unless the selection covers that minus. A sender that
            // is neither a TextBox nor a ComboBox keeps selectionStart at -1 and is flagged.
            if( selectionStart == 0 && !( selectionEnd < text.Length && text[ selectionEnd ] == '-' ) )
            {
              return;
            }
          }
        }

        if( e.KeyCode != Keys.Back )
        {
          _nonNumberEntered = true;
        }
      }
    }

    protected void OnKeyPress( object sender, KeyPressEventArgs e )
    {
      // The character is suppressed only when the editor is numeric. Non-character keys raise no
      // KeyPress, so the arrow keys still work.
      if( _nonNumberEntered && CanBeNumeric )
      {
        e.Handled = true;
      }
    }

    # region ISupportInitializeNotification interface

    // Fields

    private int _initCounter;
    private bool _isInitialized;

    // Events

    [Browsable(false)]
    public event EventHandler Initialized;

    // Properties

    [ Browsable(false)]
    public bool IsInitialized
    {
      get
      {
        return _isInitialized;
      }
    }

    // Public Methods

    public void BeginInit()
    {
      _initCounter++;
      _isInitialized = false;
    }

    public void EndInit()
    {
      // For example, Begin, Begin, End leaves the counter at 1 and the control uninitialized; the
      // next End reaches 0, sets the flag and raises Initialized. An extra End is clamped back to
      // 0 and raises Initialized again.
      if( --_initCounter <= 0 )
      {
        _initCounter = 0;
        _isInitialized = true;
        if( Initialized != null )
        {
          Initialized( this, EventArgs.Empty );
        }
      }
    }

    #endregion ISupportInitializeNotification interface

    #endregion Methods
  }

  [ToolboxItem( false )]
  [DefaultValue( "" )]
  internal sealed class StylePropertyEditorControlBaseStub : StylePropertyEditorControlBase
  {
    public override string TextPropertyValue
    {
      get { return null; }
      set { }
    }

    protected override InheritedStylePropertyStateBox StateBox
    {
      get { return null; }
    }

    protected override NumericUnitControl NumericUnitControl
    {
      get { return null; }
    }

    [DefaultValue( false )]
    public override bool CanBeNumeric
    {
      get { return false; }
      set { }
    }

    protected override System.Windows.Forms.Control ControlToSetErrorFor
    {
      get { return null; }
    }
  }

}
