/*
 * Hosts a NumericEditCalculator inside a drop-down form attached to a C1NumericEdit. The
 * calculator and the form's layout are built lazily on first access to Calculator. On open, the
 * calculator is attached to the owner. Key events go to the calculator first. When changes are
 * posted, the calculator's decimal result is converted to the owner's DataType and proposed as its
 * value. WndProc sends context-menu requests to the calculator window and answers UI Automation
 * object requests with this form's provider.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Util;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Pop-up calculator for the C1NumericEdit class.
	/// </summary>
	public class DropDownCalculator : DropDownForm
	{
		/// <summary>
		/// Win32 message ids: the context-menu request and the accessibility object request handled
		/// in WndProc.
		/// </summary>
		private const int WM_CONTEXTMENU = 0x007B;
		private const int WM_GETOBJECT = 0x003D;

		private NumericEditCalculator calculator;
		private System.ComponentModel.IContainer components;

		#region ** UIA support
		private DropDownCalculatorAccessibilityProvider uiaProvider = null;
		#endregion

		#region Constructor overloads
		public DropDownCalculator() : base()
		{
		}
		#endregion

		#region IDisposable implementation
		protected override void Dispose(bool disposing)
		{
			if (calculator != null)
			{
				calculator.Dispose();
			}
			if (components != null)
			{
				components.Dispose();
			}
			uiaProvider?.Release();
			base.Dispose (disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Runs only from the Calculator getter while the field is null. That getter is the single
		/// point where the calculator, border, fixed size and AlwaysPostChanges options are set up.
		/// </summary>
		private void InitializeComponent()
		{
			calculator = new C1.Win.GaldaZo.NumericEditCalculator();
			this.SuspendLayout();
			// 
			// calculator
			// 
			this.calculator.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.calculator);
			this.Name = "DropDownCalculator";
			this.Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth
				| DropDownFormOptionsFlags.FixedHeight
				| DropDownFormOptionsFlags.AlwaysPostChanges;
			this.ResumeLayout(false);

		}
		#endregion

		#region Exposed Properties
		/// <summary>
		/// Gets the NumericEditCalculator object that is the image of the form.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NumericEditCalculator Calculator
		{
			get
			{
				if (calculator == null)
				{
					InitializeComponent();
				}
				return calculator;
			}
		}
		#endregion

		#region Overrides
		protected override void OnPostChanges(EventArgs e)
		{
			base.OnPostChanges(e);

			// Unfinished calculator input is not posted as a number; the owner receives DBNull
			// instead.
			if (Calculator.IsInputPending)
			{
				OwnerControl.SetProposedValue(System.DBNull.Value);
			}
			else
			{
				// Make sure we're assigning the right type to the edit control.
				decimal calcTragetValue = calculator.CurrentValue;
				object value;
				System.Type outputType = OwnerControl.DataType;

				// The Convert calls round the decimal to the nearest integer, with halves going to
				// even, so 2.5 becomes 2 for Int32. They throw OverflowException when the value is
				// out of range, for example 300 for byte. Any type not listed receives the raw
				// decimal.
				if (outputType.Equals(typeof(decimal)))
				{
					value = calcTragetValue;
				}
				else if (outputType.Equals(typeof(byte)))
				{
					value = Convert.ToByte(calcTragetValue);
				}
				else if (outputType.Equals(typeof(double)))
				{
					value = Convert.ToDouble(calcTragetValue);
				}
				else if (outputType.Equals(typeof(Int16)))
				{
					value = Convert.ToInt16(calcTragetValue);
				}
				else if (outputType.Equals(typeof(Int32)))
				{
					value = Convert.ToInt32(calcTragetValue);
				}
				else if (outputType.Equals(typeof(Int64)))
				{
					value = Convert.ToInt64(calcTragetValue);
				}
				else if (outputType.Equals(typeof(SByte)))
				{
					value = Convert.ToSByte(calcTragetValue);
				}
				else if (outputType.Equals(typeof(System.Single)))
				{
					value = Convert.ToSingle(calcTragetValue);
				}
				else if (outputType.Equals(typeof(UInt16)))
				{
					value = Convert.ToUInt16(calcTragetValue);
				}
				else if (outputType.Equals(typeof(UInt32)))
				{
					value = Convert.ToUInt32(calcTragetValue);
				}
				else if (outputType.Equals(typeof(UInt64)))
				{
					value = Convert.ToUInt64(calcTragetValue);
				}
				else
				{
					value = calcTragetValue;
				}

				OwnerControl.SetProposedValue(value);

				// With AutoConvert on, the owner re-reads the proposed value through its text,
				// resets the displayed text and takes focus back from the drop-down.
				if (OwnerControl.MaskInfo.AutoConvert)
				{
					OwnerControl.UpdateValueWithCurrentText();
					// Update Text - Bug 17414
					OwnerControl.ResetText();
					// Focus edit control
					OwnerControl.Focus();
				}
			}

			// Suspend NumericInput
			if (OwnerControl.NumericInput)
				OwnerControl.SuspendNumericInput(false, false);
		}

		protected override void OnCancelChanges(EventArgs e)
		{
			base.OnCancelChanges(e);

			// On cancel, no value is proposed. The owner either resumes numeric input (non-masked
			// numeric mode) or selects all its text, which requires the owner to be a C1TextBox.
			StoreCalculatorChanges();
		}


		/// <summary>
		/// Re-sets original text-value in the control.
		/// </summary>
		void StoreCalculatorChanges()
		{
			// Resume Numeric Input
			if (OwnerControl.NumericInput && !(this.OwnerControl.MaskInfo.IsMaskedMode()))
			{
				OwnerControl.ResumeNumericInput(true);
			}
			else
			{
				((C1TextBox)OwnerControl).PerformSelectAll();
			}
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys already handled elsewhere are not passed to the calculator. Whatever the
			// calculator reports becomes the Handled flag seen by base.OnKeyDown.
			if (!e.Handled)
				e.Handled = Calculator.ProcessKeyDown(e);
		
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Every key-up releases the calculator button, so a button pressed by a key does not
			// stay down.
			Calculator.ReleaseButton();
		
			base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!e.Handled)
				e.Handled = Calculator.ProcessKeyPress(e.KeyChar);
		
			base.OnKeyPress(e);
		}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);

			// The form is sized to the calculator only if the calculator already exists; the
			// handle can be created before Calculator is first read.
			if (calculator != null)
			{
				this.ClientSize = calculator.Size;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (calculator != null && this.Visible)
			{
				calculator.EnsureInitialized();
				this.ClientSize = calculator.Size;
			}
		}

		protected override void OnOpen(EventArgs e)
		{
			// The border is removed before base.OnOpen so the form opens without it.
			// EnsureInitialized must run before Attach. The cast throws if the owner is not a
			// C1NumericEdit.
			BorderStyle = BorderStyle.None;
			base.OnOpen(e);
			Calculator.EnsureInitialized();
			Calculator.Attach((C1NumericEdit)OwnerControl);
			this.Corners = calculator.FrameCorners;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == WM_CONTEXTMENU)
			{
				if (calculator != null)
				{
					// The context menu is shown by the calculator's window rather than the form.
					// If the calculator does not exist yet, the message falls through to the base
					// handler.
					C1.Util.Win.Win32.SendMessage(calculator.Handle, WM_CONTEXTMENU, m.WParam, m.LParam);
					return;
				}
			}
			else if (m.Msg == WM_GETOBJECT)
			{
				// Only the UI Automation root object id is answered with this form's provider, and
				// never in design mode; other accessibility requests go to the base handler.
				if (m.LParam == (IntPtr)(-25) && !DesignMode)
				{
					m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
					return;
				}
			}

			base.WndProc (ref m);
		}
		#endregion

		#region UIA support
		internal DropDownCalculatorAccessibilityProvider DropDownAccessibility
		{
			get
			{
				// Created once and reused; Refresh runs on every access so the provider reflects
				// the form's current state.
				if (uiaProvider == null)
				{
					uiaProvider = new DropDownCalculatorAccessibilityProvider(this);
				}

				uiaProvider.Refresh();

				return uiaProvider;
			}
		}

		/// <summary>
		/// The IRawElementProviderSimple interface for UIA
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				return DropDownAccessibility;
			}
		}
		#endregion
	}
}
