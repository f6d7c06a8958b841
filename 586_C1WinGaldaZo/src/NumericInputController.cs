/*
 * Connects a WinForms control that implements EditableControl to a NumericEditState. SetFormat
 * maps a format enum to a standard format letter, checks that the data type is numeric, and
 * creates a new state. Key events and validation reach that state only while editing is on:
 * SetValue turns editing on and SetFormat turns it off.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class NumericInputController
	{
		private EditableControl input;
		private NumericEditState format;
		private NumericInputKeyFlags keyflags = NumericInputKeyFlags.Standard;
		private bool editing = false;
		private bool suspended = false;

		internal NumericInputController(Control control)
		{
			// Only controls that implement EditableControl are accepted.
			if (!(control is EditableControl))
				throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");
			this.input = (EditableControl)control;
		}

		internal bool Suspended
		{
			get
			{
				return this.suspended;
			}
			set
			{
				this.suspended = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the value is being edited.
		/// </summary>
		internal bool Enabled
		{
			get { return this.editing; }
			set { this.editing = value; }
		}

		internal NumericEditState KeyProcessor
		{
			get
			{
				return this.format;
			}
		}

		internal NumericInputKeyFlags KeyFlags
		{
			get { return this.keyflags; }
			set { this.keyflags = value; }
		}

		internal bool SetFormat(FormatTypeEnum formatTypeEnum, string formatString, Type dataType)
		{
			// Editing stays off until SetValue is called for the new format.
			this.editing = false;
			switch (formatTypeEnum)
			{
				case FormatTypeEnum.DefaultFormat :
					formatString = "G";
					break;
				case FormatTypeEnum.CustomFormat :
					// A custom format with an empty string falls back to "G"; a non-empty one is
					// passed on unchanged.
					if (InternalUtils.IsNullOrEmpty(formatString))
						formatString = "G";
					break;
				case FormatTypeEnum.GeneralNumber :
					formatString = "g";
					break;
				case FormatTypeEnum.Currency :
					formatString = "c";
					break;
				case FormatTypeEnum.FixedPoint :
					formatString = "f";
					break;
				case FormatTypeEnum.StandardNumber :
					formatString = "n";
					break;
				case FormatTypeEnum.Percent :
					formatString = "p";
					break;
				case FormatTypeEnum.Scientific :
					formatString = "e";
					break;
				case FormatTypeEnum.RoundTrip :
					formatString = "r";
					break;
				case FormatTypeEnum.Integer :
					formatString = "d";
					break;
				case FormatTypeEnum.Hexadecimal :
					formatString = "X";
					break;
				default :
					return false;
			}

			if ((dataType != typeof(byte)) && (dataType != typeof(ushort)) && 
				(dataType != typeof(uint)) && (dataType != typeof(ulong)) &&
				(dataType != typeof(sbyte)) && (dataType != typeof(short)) &&
				(dataType != typeof(int)) && (dataType != typeof(long)) &&
				(dataType != typeof(decimal)) && (dataType != typeof(float)) &&
				(dataType != typeof(double)))
			{
				// An unknown enum value or a non-numeric type returns false and leaves the earlier
				// state object in place.
				return false;
			}
			this.format = new NumericEditState(this, this.input, dataType, formatString);
			return true;
		}

		internal void SetValue(object val)
		{
			this.editing = true;
			// Needs a successful SetFormat first, since format is only assigned there.
			this.format.SetValue(val);
		}

		internal object GetValue()
		{
			return this.format.GetValue();
		}

		internal void ProcessKeyDown(KeyEventArgs e)
		{
			// Keys pressed with Ctrl, Alt or Shift are left to the control.
			if (!this.editing || e.Modifiers != Keys.None)
				return;
			this.format.OnKeyDown(e);
		}

		internal void ProcessKeyPress(KeyPressEventArgs e)
		{
			if (!this.editing)
				return;
			this.format.OnKeyPress(e);
			// Marking every key press as handled stops the control from inserting the character
			// itself; the state object does the editing.
			e.Handled = true;
		}

		internal bool IsValid()
		{
			// When not editing, the value always counts as valid.
			if (!this.editing)
				return true;
			return this.format.ValidateText();
		}
	}
}
