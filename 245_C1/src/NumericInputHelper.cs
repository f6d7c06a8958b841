/*
 * Connects a Windows Forms control implementing IInputBehavior to a numeric MaskEditor.
 * ApplyFormat turns the chosen usage into a format string, creates the editor and switches editing
 * off. SetValue or Refresh then switch editing on, and only while it is on do the key handlers and
 * Validate pass work to the editor, so a new format takes effect after the next SetValue or
 * Refresh.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.GaldaZo;

internal class NumericInputHelper
{
	private IInputBehavior m_control;
	private MaskEditor m_pValueMaskInfo;
	/// <summary>
	/// Set by SetValue and Refresh and cleared by ApplyFormat; gates key handling and validation.
	/// </summary>
	private bool m_isNumericEdit;
	private bool m_changed;
	private NumericInputKeyFlags m_InputKeyFlags = NumericInputKeyFlags.Standard;

	internal NumericInputHelper(Control control)
	{
		if(!(control is IInputBehavior)) throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");			
		m_control	= (IInputBehavior)control;
	}
	internal bool Active { get { return m_isNumericEdit; } set { m_isNumericEdit = value; } }
	internal bool Modified { get { return m_changed; } set { m_changed = value; } }
	internal MaskEditor Editor { get { return m_pValueMaskInfo; } }
	internal NumericInputKeyFlags KeyFlags { get { return m_InputKeyFlags; } set { m_InputKeyFlags = value; } }
	/// <summary>
	/// A custom usage keeps customFormat, or "G" when it is null or empty. Returns false for an
	/// unknown usage or a non-numeric type, and then the previous editor is left in place.
	/// </summary>
	internal bool ApplyFormat(FormatTypeEnum usage, string customFormat, Type maskType)
	{
		m_isNumericEdit = false;
		switch( usage )
		{
		case FormatTypeEnum.DefaultFormat:
			customFormat = "G";
			break;
		case FormatTypeEnum.CustomFormat:
			if( TextHelper.IsNullOrEmptyString(customFormat)) customFormat = "G";
			break;
		case FormatTypeEnum.GeneralNumber:
			customFormat = "g";
			break;
		case FormatTypeEnum.Currency:
			customFormat = "c";
			break;
		case FormatTypeEnum.FixedPoint:
			customFormat = "f";
			break;
		case FormatTypeEnum.StandardNumber:
			customFormat = "n";
			break;
		case FormatTypeEnum.Percent:
			customFormat = "p";
			break;
		case FormatTypeEnum.Scientific:
			customFormat = "e";
			break;
		case FormatTypeEnum.RoundTrip:
			customFormat = "r";
			break;
		case FormatTypeEnum.Integer:
			customFormat = "d";
			break;
		case FormatTypeEnum.Hexadecimal:
			customFormat = "X";
			break;
		default:
			return false;
		}

		if( maskType != typeof(byte) && maskType != typeof(UInt16) && maskType != typeof(UInt32) && maskType != typeof(UInt64) &&
			maskType != typeof(sbyte) && maskType != typeof(Int16) && maskType != typeof(Int32) && maskType != typeof(Int64) &&
			maskType != typeof(decimal) && maskType != typeof(float) && maskType != typeof(double) ) return false;

		m_pValueMaskInfo = new MaskEditor(this, m_control, maskType,customFormat);
		return true;
	}
	/// <summary>
	/// Needs an earlier successful ApplyFormat; until then the editor is null.
	/// </summary>
	internal void SetValue(object val)
	{
		m_isNumericEdit = true;
		m_pValueMaskInfo.SetValue(val);
	}
	internal void Refresh()
	{
		m_isNumericEdit = true;
		m_pValueMaskInfo.SetEmpty();
	}
	internal object GetValue()
	{
		return m_pValueMaskInfo.GetValue();
	}
	internal void HandleKeyDown(KeyEventArgs e)
	{
		// Keys pressed with Ctrl, Alt or Shift are left to the control.
		if (!m_isNumericEdit || e.Modifiers != 0) return;
		m_pValueMaskInfo.ProcessKeyDown(e);
	}
	internal void HandleKeyPress(KeyPressEventArgs e)
	{
		if (!m_isNumericEdit) return;
		m_pValueMaskInfo.ProcessKeyPress(e);
		// Marked handled so the control never inserts the character itself; the editor alone
		// updates the text.
		e.Handled = true;
	}
	internal bool Validate()
	{
		// Returns true whenever editing is off.
		if( !m_isNumericEdit ) return true;
		return m_pValueMaskInfo.IsValueValid();
	}
} // end of NumericInputHelper class
