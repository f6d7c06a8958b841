using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;

#if WINFORMS
[System.ComponentModel.ToolboxItem(false)]
[System.ComponentModel.TypeDescriptionProvider(typeof(ControlTypeDescriptionProvider<UserControl>))]
[ReplacementType(typeof(NullPropertyEditor))]
internal abstract class StylePropertyEditorControl : UserControl, ISupportInitializeNotification
{
	#region Fields

	private int _initLevel;
	private bool _initialized;
	private bool _bIsRunningNumericUnitchanged;
	private bool _isNotifying;
	private bool _isDigit;

	#region _defaultValue

	private object _defaultValue;
	#endregion _defaultValue

	#endregion Fields

	#region Public properties

	[Browsable(false)]
	[DefaultValue("")]
	public abstract string TextPropertyValue
	{
		get;
		set;
	}

	[DefaultValue(false)]
	public abstract bool CanBeNumeric
	{
		get;
		set;
	}

	protected abstract StylePropertyStateBox StateBox
	{
		get;
	}

	protected abstract NumericUnitEditor NumericUnitControl
	{
		get;
	}

	protected abstract Control ControlToSetErrorFor
	{
		get;
	}

	#region NumericUnit

	[DefaultValue(StyleUnitType.px)]
	public StyleUnitType NumericUnit
	{
		get
		{
			if (NumericUnitControl == null)
			{
				return StyleUnitType.px;
			}

			return NumericUnitControl.Unit;
		}
		set
		{
			if (NumericUnitControl != null)
			{
				NumericUnitControl.Unit = value;
			}
		}
	}

	#endregion NumericUnit

	#region AllowNegativeNumbers

	public virtual bool AllowNegativeNumbers 
	{
		get
		{
			if (NumericUnitControl == null)
			{
				return true;
			}

			return NumericUnitControl.AllowNegative;
		}
		set
		{
			if (NumericUnitControl != null)
			{
				NumericUnitControl.AllowNegative = value;
			}
		}
	}

	#endregion AllowNegativeNumbers

	#region PropertyKey

	#region _propertyKey

	private string _propertyKey = "";

	#endregion _propertyKey

	[DefaultValue("")]
	public virtual string PropertyKey
	{
		get
		{
			return _propertyKey;
		}
		set
		{
			_propertyKey = value;
		}
	}

	#endregion PropertyKey

	#region PropertyKeyName

	[Browsable(false)]
	public virtual string PropertyKeyName
	{
		get
		{
			return PropertyKey;
		}
	}

	#endregion PropertyKeyName

	#region PropertyValue

	[Browsable(false)]
	[DefaultValue("")]
	public virtual object PropertyValue
	{
		get
		{
			return TextPropertyValue;
		}
		set
		{
			if(IsInitialized)
			{
				TextPropertyValue = (string)value;
			}
		}
	}

	#endregion PropertyValue

	#region Caption

	/// <summary>
	/// Gets/Sets the caption for the editor.
	/// </summary>
	public virtual string Caption
	{
		get
		{
			return PropertyKey;
		}
		set
		{
			PropertyKey = value;
		}
	}

	#endregion Caption

	#endregion Public properties


	#region Public methods

	public void SetTextAndValue(string text, object value)
	{
		TextPropertyValue = text;
		StoreValue(value);
		UpdateStateBox();
	}

	public void BindProperty(object dataSource, string dataMember, object value)
	{
		DataBindings.Add("PropertyValue", dataSource, dataMember);
		PropertyValue = dataSource.GetType().GetProperty(dataMember).GetValue(dataSource, null);
		StoreValue(value);
		UpdateStateBox();
	}

	public void StoreValue(object value)
	{
		_defaultValue = value;
	}

	public void RestoreValue()
	{
		PropertyValue = _defaultValue;
	}

	#endregion Public methods

	#region Public events

	#region PropertyValueChanged

	public event EventHandler PropertyValueChanged;

	#endregion PropertyValueChanged

	#region HasValue

	public virtual bool HasValue
	{
		get
		{
			if (!Enabled)
			{
				return false;
			}

			object value = PropertyValue;
			if (value is string)
			{
				return (string)value != "";
			}
			return value != null;
		}
	}

	#endregion HasValue

	#region UpdateStateBox

	public virtual void UpdateStateBox()
	{
		BeginInit();

		if(StateBox != null)
		{
			if(HasValue)
			{
				StateBox.State = StateBoxAlignment.Specified;
			}
			else
			{
				StateBox.State = StateBoxAlignment.Default2;
			}
		}

		EndInit();
	}

	#endregion UpdateStateBox

	#endregion Public events

	#region Protected methods

	#region NotifyValueChanged

	protected void NotifyValueChanged()
	{
		if(!IsInitialized || _isNotifying)
		{
			return;
		}

		_isNotifying = true;
		try 
		{
			if (PropertyValueChanged != null)
			{
				PropertyValueChanged(this, EventArgs.Empty);
			}
			
			if (CanBeNumeric && !_bIsRunningNumericUnitchanged)
			{
				// Only change the numeric value if the text can be parsed as one.
				NumericValue nu;
				if (NumericValue.TryParse(TextPropertyValue, out nu, NumericUnit))
				{
					if (NumericUnitControl.Value != null)
					{
						// same as numeric unit, but preserve the InheritedNoneState
						nu.InheritedNoneState = NumericUnitControl.Value.InheritedNoneState;
					}

					NumericUnitControl.Value = nu;

					// Maybe the nunit could have been modified. E.g. it could have changed the unit or clamped the value to the min or max.
					SyncTextFromNumeric();
				}
				else
				{
					NumericUnitControl.Value = null;
				}
			}

			UpdateStateBox();
		} 
		finally 
		{
			_isNotifying = false;
		}
	}

	#endregion NotifyValueChanged

	#region SyncTextFromNumeric

	protected void SyncTextFromNumeric()
	{
		if (_bIsRunningNumericUnitchanged)
			return;

		_bIsRunningNumericUnitchanged = true;
		try
		{
			PropertyValue = NumericUnitControl.Value.GetProcessedValue();
			NotifyValueChanged();
		}
		finally
		{
			_bIsRunningNumericUnitchanged = false;
		}
	}
	#endregion SyncTextFromNumeric

	#region ResetToStoredValue

	protected void ResetToStoredValue()
	{
		if(!IsInitialized)
		{
			return;
		}

		if(StateBox.State == StateBoxAlignment.Specified)
		{
			PropertyValue = _defaultValue;
		}
	}

	#endregion ResetToStoredValue

	#region FilterKeyDown & FilterKeyPress

	protected void FilterKeyDown(object sender, KeyEventArgs e)
	{
		_isDigit = false;

		if((e.KeyCode < Keys.D0) || (e.KeyCode > Keys.D9))
		{
			if((e.KeyCode < Keys.NumPad0) || (e.KeyCode > Keys.NumPad9))
			{
				if(AllowNegativeNumbers)
				{
					if(( e.KeyCode == Keys.Subtract )
						|| (( e.KeyCode == Keys.OemMinus ) && ( e.Modifiers == Keys.None )))
					{
						TextBox tb = sender as TextBox;
						ComboBox cb = sender as ComboBox;

						int nSelectionStart = -1;
						int nSelectionEnd = -1;
						string sText = "";
						if (tb != null)
						{
							sText = tb.Text;
							nSelectionStart = tb.SelectionStart;
							nSelectionEnd = nSelectionStart + tb.SelectionLength;
						}
						else if (cb != null)
						{
							sText = cb.Text;
							nSelectionStart = cb.SelectionStart;
							nSelectionEnd = nSelectionStart + cb.SelectionLength;
						}

						//
						// a '-' may be typed at the beginning of the string unless one already follows the selection
						//
						if (nSelectionStart == 0)
						{
							if (nSelectionEnd >= sText.Length || sText[nSelectionEnd] != '-')
							{
								return;
							}
						}
					}
				}

				if(e.KeyCode != Keys.Back)
				{
					_isDigit = true;
				}
			}
		}
	}

	protected void FilterKeyPress(object sender, KeyPressEventArgs e)
	{
		if (_isDigit && CanBeNumeric)
		{
			e.Handled = true;
		}
	}

	#endregion FilterKeyDown & FilterKeyPress

	#endregion Protected methods

	#region ISupportInitializeNotification & ISupportInitialize

	//
	// While initializing, UI changes must not raise PropertyValueChanged;
	// only manual input after EndInit does.
	//

	/// <summary>
	/// <b>Not supposed to be used</b> - Logically, at init time ( perf concerning ) it should not raise PropertyValueChanged
	/// </summary>
	public event EventHandler Initialized;

	[Browsable(false)]
	public bool IsInitialized
	{
		get
		{
			return _initialized;
		}
	}

	/// <summary>
	/// <b>Not supposed to be used</b>
	/// </summary>
	public void BeginInit()
	{
		_initLevel++;
		_initialized = false;
	}

	/// <summary>
	/// <b>Not supposed to be used</b>
	/// </summary>
	public void EndInit()
	{
		if (--_initLevel <= 0)
		{
			_initLevel = 0;
			_initialized = true;

			if(Initialized != null) Initialized(this, EventArgs.Empty);
		}
	}

	#endregion
}

[System.ComponentModel.ToolboxItem(false)]
[System.ComponentModel.DefaultValue("")]
internal sealed class NullPropertyEditor : StylePropertyEditorControl
{
	#region Properties

	#region TextPropertyValue

	public override string TextPropertyValue
	{
		get
		{
			return null;
		}
		set
		{
			// Nothing to do
		}
	}

	#endregion TextPropertyValue

	protected override StylePropertyStateBox StateBox
	{
		get
		{
			return null;
		}
	}

	protected override NumericUnitEditor NumericUnitControl
	{
		get
		{
			return null;
		}
	}

	#region CanBeNumeric

	[DefaultValue(false)]
	public override bool CanBeNumeric
	{
		get
		{
			return false;
		}
		set
		{
			// Do nothing!
		}
	}

	#endregion CanBeNumeric

	protected override Control ControlToSetErrorFor
	{
		get
		{
			return null;
		}
	}

	#endregion Properties
	#region Constructors

	public NullPropertyEditor()
	{
	}

	#endregion Constructors
}
#endif
