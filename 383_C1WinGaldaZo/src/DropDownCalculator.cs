namespace C1.Win.GaldaZo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using static C1.Win.GaldaZo.Util;

	/// <summary>
	/// Represents a drop-down calculator for numeric input.
	/// </summary>
	public partial class DropDownCalculator : DropDownForm
	{
		#region Designer generated components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region Fields

		/// <summary>
		/// Created on first read of Calculator and owned by this form, which disposes it.
		/// </summary>
		private NumericEditCalculator _calculator = null;

		#endregion

		/// <summary>
		/// Creates a new instance of <see cref="C1.Win.GaldaZo.DropDownCalculator"/> component.
		/// </summary>
		public DropDownCalculator() { }

		#region Dispose, Designer generated code ()

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Null when the calculator was never requested, because InitializeComponent did
				// not run.
				if (_calculator != null) _calculator.Dispose();
				if (components != null) components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Called lazily from Calculator instead of the constructor. The calculator and form layout
		/// are built only when first needed. AlwaysPostChanges and the fixed size flags are set
		/// here.
		/// </summary>
		private void InitializeComponent()
		{
			_calculator = new NumericEditCalculator();
			this.SuspendLayout();
			// 
			// _calculator
			// 
			this._calculator.TabIndex = 0;
			// 
			// DropDownCalculator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this._calculator);
			this.Name = "DropDownCalculator";
			this.Options = C1.Win.GaldaZo.DropDownFormOptionsFlags.Focusable |
				C1.Win.GaldaZo.DropDownFormOptionsFlags.FixedWidth |
				C1.Win.GaldaZo.DropDownFormOptionsFlags.FixedHeight |
				C1.Win.GaldaZo.DropDownFormOptionsFlags.AlwaysPostChanges;
			this.ResumeLayout(false);
		}

		#endregion

		#region Calculator Property ()

		/// <summary>
		/// Gets the NumericEditCalculator object for this DropDownCalculator
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NumericEditCalculator Calculator
		{
			get
			{
				if (_calculator == null) InitializeComponent();

				return _calculator;
			}
		} // END Calculator Property

		#endregion

		#region Overrides
		/// <summary>
		/// Raises the <see cref="C1.Win.GaldaZo.DropDownForm.PostChanges"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges(e);

			// An empty calculator posts DBNull rather than zero.
			if (Calculator.ValueIsNull)
				OwnerControl.SetProposedValue(DBNull.Value);
			else
			{
				decimal tmp = _calculator.CurValue;
				object res;
				Type t = OwnerControl.DataType;

				// Convert.ToXxx from decimal rounds to the nearest integer with ties to even, so
				// 2.5m gives 2 and 3.5m gives 4. It throws OverflowException outside the target
				// range, such as 300m for byte. Unlisted types get the decimal itself.
				if (t.Equals(typeof(decimal))) res = tmp;
				else if (t.Equals(typeof(byte))) res = Convert.ToByte(tmp);
				else if (t.Equals(typeof(double))) res = Convert.ToDouble(tmp);
				else if (t.Equals(typeof(short))) res = Convert.ToInt16(tmp);
				else if (t.Equals(typeof(int))) res = Convert.ToInt32(tmp);
				else if (t.Equals(typeof(long))) res = Convert.ToInt64(tmp);
				else if (t.Equals(typeof(sbyte))) res = Convert.ToSByte(tmp);
				else if (t.Equals(typeof(float))) res = Convert.ToSingle(tmp);
				else if (t.Equals(typeof(ushort))) res = Convert.ToUInt16(tmp);
				else if (t.Equals(typeof(uint))) res = Convert.ToUInt32(tmp);
				else if (t.Equals(typeof(ulong))) res = Convert.ToUInt64(tmp);
				else res = tmp;

				OwnerControl.SetProposedValue(res);

				// If the mask rejects the proposed text, the value is rebuilt from the current
				// text, the text is reset, and focus returns to the owner.
				if (OwnerControl.MaskInfo.TextErroneous)
				{
					OwnerControl.UpdateValueWithCurrentText();
					OwnerControl.ResetText();
					OwnerControl.Focus();
				}
			}

			// Runs on both the null and the value path.
			if (OwnerControl.NumericInput)
				OwnerControl.SuspendNumericInput(false, false);
		} // OnPostChanges

		/// <summary>
		/// Raises the <see cref="C1.Win.GaldaZo.DropDownForm.CancelChanges"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnCancelChanges(EventArgs e)
		{
			base.OnCancelChanges(e);

			DoCancelChanges();
		} // OnCancelChanges

		private void DoCancelChanges()
		{
			// Numeric input outside masked mode is posted through the numeric helper. Every other
			// case restarts the edit, dropping the calculator result.
			if (OwnerControl.NumericInput && !OwnerControl.MaskInfo.IsMaskedMode())
			{
				OwnerControl.NumericPostHelper(true);
			}
			else
			{
				OwnerControl.RestartEdit();
			}
		} // DoCancelChanges

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// A key already handled elsewhere is not given to the calculator. Keys the calculator
			// consumes reach KeyDown handlers already marked Handled.
			if (!e.Handled) e.Handled = Calculator.CalcKeyDown(e);
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.KeyUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			Calculator.CalcKeyUp();
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.KeyPress"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.Windows.Forms.KeyPressEventArgs"/> that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!e.Handled) e.Handled = Calculator.CalcKeyPress(e.KeyChar);
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.HandleCreated"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Sized to the calculator only if it already exists, so this does not create it.
			if (_calculator != null) ClientSize = _calculator.Size;
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.VisibleChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Re-initialized and re-sized on every show, since the calculator's size can change
			// between openings.
			if (_calculator != null && Visible)
			{
				_calculator.PostInitialize();
				ClientSize = _calculator.Size;
			}
		}

		/// <summary>
		/// Called when the drop-down form opens; initializes the calculator from the owner control.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnOpen(EventArgs e)
		{
			base.OnOpen(e);

			// PostInitialize runs before Initialize loads the owner's state. The cast throws
			// InvalidCastException if the owner is not a C1NumericEdit.
			Calculator.PostInitialize();
			Calculator.Initialize((C1NumericEdit)OwnerControl);
		}

		/// <summary>
		/// Processes Windows messages; context menu messages are passed on to the calculator.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.LinkDemand,
			Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// 0x7b is WM_CONTEXTMENU. It is sent on to the calculator's window with the same
			// parameters instead of being handled by this form.
			if(m.Msg == 0x7b && _calculator != null)
				C1.Util.Win.Win32.SendMessage(_calculator.Handle, 0x7b, m.WParam, m.LParam);
			// WM_GETOBJECT asking for the UI Automation root object is answered with this form's provider.
			else if (m.Msg == 0x3D && m.LParam == (IntPtr)(-25) && !DesignMode)
				m.Result = System.Windows.Automation.Provider.AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
			else
				base.WndProc (ref m);
		}
		#endregion
	}
}
