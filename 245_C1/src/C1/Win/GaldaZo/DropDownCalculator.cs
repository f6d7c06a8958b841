using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Form for displaying a drop-down calculator for calculating arithmetic values.
	/// </summary>
	public class DropDownCalculator : DropDownForm
	{
		private const int WM_GETOBJECT = 0x003D;
		private const int WM_CONTEXTMENU = 0x007B;
		private const int UiaRootObjectId = -25;

		private NumericEditCalculator _calculator;
		private DropDownCalculatorProvider _uiaElement;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructs a new instance of the control.
		/// </summary>
		public DropDownCalculator()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			_calculator?.Dispose();
			components?.Dispose();
			_uiaElement?.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Constructs the calculator.
		/// </summary>
		private void CreateCalculator()
		{
			this._calculator = new global::C1.Win.GaldaZo.NumericEditCalculator();
			this.SuspendLayout();
			// 
			// _calculator
			// 
			this._calculator.TabIndex = 0;
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this._calculator);
			this.Name = "DropDownCalculator";
			this.Options = C1.Win.GaldaZo.DropDownFormOptionsFlags.Focusable | C1.Win.GaldaZo.DropDownFormOptionsFlags.FixedWidth | C1.Win.GaldaZo.DropDownFormOptionsFlags.FixedHeight | C1.Win.GaldaZo.DropDownFormOptionsFlags.AlwaysPostChanges;
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Gets the <see cref="NumericEditCalculator"/> that owns this form.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NumericEditCalculator Calculator
		{
			get
			{
				// create the calculator on demand, to work around a bug with the in-place 
				// editing form when the calculator is instantiated at the beginning
				if (_calculator == null)
				{
					CreateCalculator();
				}
				return _calculator;
			}
		}

		/// <summary>
		/// Adds additional behavior, including copying the value from the drop-down
		/// to the owning control and closing the drop-down.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges (e);
			
			if (this.Calculator.DisplayIsOriginal)
			{
				// An untouched display posts DBNull, which clears the owner's value.
				this.OwnerControl.SetProposedValue(DBNull.Value);
			}
			else
			{
				decimal value = this._calculator.CurrentValue;
				Type dataType = this.OwnerControl.DataType;
				object v2;
				// Convert rounds a decimal to the nearest integer with ties to even, e.g. 2.5 to 2
				// and 3.5 to 4. It throws OverflowException for values out of range, e.g. 300 to
				// byte. Types not listed receive the decimal itself.
				if (dataType.Equals(typeof(decimal)))
					v2 = value;
				else if (dataType.Equals(typeof(byte)))
					v2 = Convert.ToByte(value);
				else if (dataType.Equals(typeof(double)))
					v2 = Convert.ToDouble(value);
				else if (dataType.Equals(typeof(short)))
					v2 = Convert.ToInt16(value);
				else if (dataType.Equals(typeof(int)))
					v2 = Convert.ToInt32(value);
				else if (dataType.Equals(typeof(long)))
					v2 = Convert.ToInt64(value);
				else if (dataType.Equals(typeof(sbyte)))
					v2 = Convert.ToSByte(value);
				else if (dataType.Equals(typeof(float)))
					v2 = Convert.ToSingle(value);
				else if (dataType.Equals(typeof(ushort)))
					v2 = Convert.ToUInt16(value);
				else if (dataType.Equals(typeof(uint)))
					v2 = Convert.ToUInt32(value);
				else if (dataType.Equals(typeof(ulong)))
					v2 = Convert.ToUInt64(value);
				else
					v2 = value;
				this.OwnerControl.SetProposedValue(v2);
				// With a mask, the value is pushed through the text again, the text is reset, and
				// focus returns to the owner.
				if(this.OwnerControl.MaskInfo.HasMask)
				{
					this.OwnerControl.UpdateValueWithCurrentText();
					this.OwnerControl.ResetText();
					this.OwnerControl.Focus();
				}					
			}
			// This runs after both branches, whether a value or DBNull was posted.
			if(OwnerControl.NumericInput)
				OwnerControl.SuspendNumericInput(false, false);
		}

		/// <summary>
		/// Adds behavior to this form when the user cancels changes.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCancelChanges(EventArgs e)
		{
			base.OnCancelChanges (e);
			CancelActionEvent();
		}

		private void CancelActionEvent()
		{
			// Unmasked numeric input commits its edit state, and every other case refreshes it.
			// The cast below requires OwnerControl to be a C1TextBox.
			if(OwnerControl.NumericInput && !OwnerControl.MaskInfo.IsMaskedMode())
			{
				OwnerControl.CommitEditState(true);
				return;
			}
			((C1TextBox)OwnerControl).RefreshEditState();
		}

		/// <summary>
		/// Sends KeyDown events to the calculator object first.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The calculator sees the key first unless a handler already took it. The base still
			// runs either way.
			if (!e.Handled)
				e.Handled = this.Calculator.ProcessKeyDown(e);
			base.OnKeyDown (e);
		}
		
		/// <summary>
		/// Notifies the calculator of key up events.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Any key release clears the calculator's active button.
			this.Calculator.ClearActiveButton ();
		
			
			base.OnKeyUp (e);
		}
		
		/// <summary>
		/// Sends KeyPress events first to the calculator control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!e.Handled)
				e.Handled = this.Calculator.ProcessKeyPress(e.KeyChar);
		
			base.OnKeyPress (e);
		}

		/// <summary>
		/// Determines the size of the form to match the size of the calculator.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnHandleCreated (EventArgs e)
		{
			base.OnHandleCreated (e);
			// The field is read instead of the Calculator property, so sizing never creates the
			// calculator.
			if (this._calculator != null)
				this.ClientSize = this._calculator.Size;
		}

		/// <summary>
		/// Determines the size of the form to match the size of the calculator.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisibleChanged (EventArgs e)
		{
			base.OnVisibleChanged (e);
			
			if (this._calculator != null && this.Visible)
			{
				// The calculator is initialized before its Size is read, so the form takes the
				// initialized size.
				this._calculator.EnsureInitialized();
				this.ClientSize = this._calculator.Size;
			}
		}

		protected override void OnOpen(EventArgs e)
		{
			this.BorderStyle = BorderStyle.None;
			base.OnOpen (e);
			// The Calculator property creates the calculator if needed, so _calculator is set by
			// the time Corners reads it below.
			this.Calculator.EnsureInitialized();
			// The cast requires the owner to be a C1NumericEdit.
			this.Calculator.AttachEditor((C1NumericEdit)OwnerControl);
			this.Corners = this._calculator.BorderCorners;
		}
	
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_CONTEXTMENU)
			{
				if (this._calculator != null)
				{
					// The context menu message goes to the calculator. Without a calculator, the
					// base handles it.
					Win32.SendMessage(this._calculator.Handle, WM_CONTEXTMENU, m.WParam, m.LParam);
					return;
				}
			}
			// UI Automation support
			else if (m.Msg == WM_GETOBJECT && m.LParam == (IntPtr)UiaRootObjectId && !DesignMode)
			{
				// Only the UI Automation root request is answered here, and never in design mode.
				// Other WM_GETOBJECT requests reach the base.
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
				return;
			}
			base.WndProc (ref m);
		}

		internal DropDownCalculatorProvider LastVisibleTime
		{
			get
			{
				// The provider is created once and refreshed with Ensure on every access.
				if (_uiaElement == null)
				{
					_uiaElement = new DropDownCalculatorProvider(this);
				}
				_uiaElement.Ensure();
				return _uiaElement;
			}
		}

		/// <summary>
		/// Gets UI Automation provider for the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				return LastVisibleTime;
			}
		}
	}
}
